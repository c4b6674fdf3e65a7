using System;
using Autodesk.Intent.InventorUtils;

/// <summary>
/// Makes the host object that a rule function asks for, for the calling part, in a transaction of
/// its own: the object made for the part before goes, and the result is the handle of the new one,
/// which carries the part's ref chain. Its arguments are read by their one-based index.
/// </summary>
unsafe abstract class IvCreator
{
	protected readonly void* m_p;
	protected readonly ArgList* m_args;
	protected readonly Value* m_rv;
	protected readonly void* m_reserved;

	protected IvCreator(void* p, ArgList* args, Value* rv, void* reserved)
	{
		m_p = p;
		m_args = args;
		m_rv = rv;
		m_reserved = reserved;
	}

	/// <summary>Deletes what was made for the calling part in the document, makes the object anew and returns its handle.</summary>
	protected void RemakeFor(Inventor.Document doc, Func<Autodesk.Intent.Kernel.TokenIDList, IvHandleBase> make)
	{
		Autodesk.Intent.Kernel.TokenIDList refChain = Module1.TidlForPart(m_p);
		using (LocalTransaction transaction = new LocalTransaction(doc, "Make " + refChain.AsString))
		{
			object made = null;
			if (Module1.iv_findByIntentRefChain(doc, refChain.AsString, ref made))
				InventorObjectUtil.InvokeMethod(made, "Delete", null);
			Module1.iv_copyString(m_rv, make(refChain).Handle);
			transaction.EOT();
		}
	}

	protected int ArgCount
	{
		get { return m_args == null ? 0 : (int)m_args->count; }
	}

	protected Value* Arg(int index)
	{
		if (index > ArgCount)
			Module1.iv_raiseError(string.Format("Argument {0} is missing.", index));
		return Autodesk.Intent.Kernel.CFunc.GetArg(m_reserved, 0, index, m_p, m_args);
	}

	protected object ArgValue(int index)
	{
		return Autodesk.Intent.Kernel.Conversion.FromIntentValue(Arg(index));
	}

	protected void* PartArg(int index)
	{
		void* part = Module1.ValuePart(Arg(index));
		if (part == null)
			Module1.iv_raiseError(string.Format("Argument {0} is {1}, not a Part.", index, Autodesk.Intent.Value.ValueFromObject(ArgValue(index)).ToFormula()));
		return part;
	}

	/// <summary>A number argument, or the default when the call leaves it out.</summary>
	protected double NumberArg(int index, double defaultValue)
	{
		if (index > ArgCount)
			return defaultValue;
		object value = ArgValue(index);
		if (!(value is double || value is int))
			Module1.iv_raiseError(string.Format("Argument {0} is {1}, not a Number.", index, Autodesk.Intent.Value.ValueFromObject(value).ToFormula()));
		return Convert.ToDouble(value);
	}

	/// <summary>A name argument (:mate) as its text, or the default when the call leaves it out.</summary>
	protected string NameArg(int index, string defaultValue)
	{
		return index > ArgCount ? defaultValue : Autodesk.Intent.Value.ValueFromObject(ArgValue(index)).ToString();
	}

	protected bool BooleanArg(int index, bool defaultValue)
	{
		return index > ArgCount ? defaultValue : (bool)ArgValue(index);
	}
}

/// <summary>
/// Makes the assembly constraint that a rule function asks for. Its arguments: the first entity's
/// part and entity name, the second's, then those of the constraint's kind. A part with an entity
/// name stands for a component, and the entity is the component's entity of that name (a work
/// feature, a named face or edge, an iMate); a part with no name is an entity of the assembly
/// itself, through the part's handle. The constraint goes into the assembly of the two parts'
/// common parent.
/// </summary>
unsafe class IvConstraintCreator : IvCreator
{
	protected object oProxy1;
	protected object oProxy2;
	protected Inventor.AssemblyConstraints m_constraints;
	protected Inventor.iMateResult iMateResult;
	protected Inventor.iMateResults iMateResults;

	/// <summary>The arguments of the constraint's kind begin here.</summary>
	protected const int FirstTypeSpecificArg = 5;

	public IvConstraintCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	public void Execute()
	{
		Value* partValue1 = Arg(1);
		Value* partValue2 = Arg(3);
		void* part1 = Module1.ValuePart(partValue1);
		void* part2 = Module1.ValuePart(partValue2);
		string ent1 = ArgValue(2) as string;
		string ent2 = ArgValue(4) as string;
		Module1.getEntityProxies(InputType(ent1), InputType(ent2), part1, part2, ent1, ent2, partValue1, partValue2,
			ref oProxy1, ref oProxy2, m_p, m_args, m_rv, m_reserved);
		ProcessTypeSpecificArgs();

		void* assemblyPart = Autodesk.Intent.Kernel.lowapi.partCommonParent(part1, part2);
		Inventor.AssemblyDocument assembly = (Inventor.AssemblyDocument)Module1.iv_getDocument(assemblyPart, m_p, m_args, m_rv, m_reserved);
		m_constraints = assembly.ComponentDefinition.Constraints;
		iMateResults = assembly.ComponentDefinition.iMateResults;
		RemakeFor((Inventor.Document)assembly, refChain =>
		{
			if (!(oProxy1 is Inventor.iMateDefinition && oProxy2 is Inventor.iMateDefinition))
				return new IvxAssemblyConstraintHandle(CreateConstraint(), refChain);
			CreateImateResult_Imate1_Imate2();
			return new IvxiMateResultHandle(iMateResult, refChain);
		});
	}

	private static EntityInputType InputType(string entityName)
	{
		return string.IsNullOrEmpty(entityName) ? EntityInputType.EntityAssemble : EntityInputType.EntityComponent;
	}

	/// <summary>Reads the arguments of the constraint's kind.</summary>
	protected virtual void ProcessTypeSpecificArgs()
	{
	}

	/// <summary>Makes the constraint of the two entities.</summary>
	protected virtual Inventor.AssemblyConstraint CreateConstraint()
	{
		Module1.iv_raiseError("An iMate constraint joins two iMates.");
		return null;
	}

	/// <summary>Makes the iMate result of two iMates.</summary>
	protected virtual void CreateImateResult_Imate1_Imate2()
	{
		Module1.iv_raiseError("Two iMates make an iMate constraint.");
	}
}

/// <summary>A mate or flush constraint: offset (project length units) and solution (:mate or :flush).</summary>
unsafe class IvMateConstraintCreator : IvConstraintCreator
{
	private double m_offset;
	private bool m_flush;

	public IvMateConstraintCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override void ProcessTypeSpecificArgs()
	{
		m_offset = GLOBALS.ModelLength(NumberArg(FirstTypeSpecificArg, 0));
		m_flush = string.Equals(NameArg(FirstTypeSpecificArg + 1, "mate"), "flush", StringComparison.OrdinalIgnoreCase);
	}

	protected override Inventor.AssemblyConstraint CreateConstraint()
	{
		if (m_flush)
			return m_constraints.AddFlushConstraint(oProxy1, oProxy2, m_offset);
		return m_constraints.AddMateConstraint(oProxy1, oProxy2, m_offset);
	}
}

/// <summary>An angle constraint: angle (degrees).</summary>
unsafe class IvAngleConstraintCreator : IvConstraintCreator
{
	private double m_angle;

	public IvAngleConstraintCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override void ProcessTypeSpecificArgs()
	{
		m_angle = NumberArg(FirstTypeSpecificArg, 0) * Math.PI / 180.0;
	}

	protected override Inventor.AssemblyConstraint CreateConstraint()
	{
		return m_constraints.AddAngleConstraint(oProxy1, oProxy2, m_angle);
	}
}

/// <summary>An insert constraint: axesOpposed? and distance (project length units).</summary>
unsafe class IvInsertConstraintCreator : IvConstraintCreator
{
	private bool m_axesOpposed;
	private double m_distance;

	public IvInsertConstraintCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override void ProcessTypeSpecificArgs()
	{
		m_axesOpposed = BooleanArg(FirstTypeSpecificArg, false);
		m_distance = GLOBALS.ModelLength(NumberArg(FirstTypeSpecificArg + 1, 0));
	}

	protected override Inventor.AssemblyConstraint CreateConstraint()
	{
		return m_constraints.AddInsertConstraint(oProxy1, oProxy2, m_axesOpposed, m_distance);
	}
}

/// <summary>A tangent constraint: offset (project length units) and insideTangency?.</summary>
unsafe class IvTangentConstraintCreator : IvConstraintCreator
{
	private double m_offset;
	private bool m_inside;

	public IvTangentConstraintCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override void ProcessTypeSpecificArgs()
	{
		m_offset = GLOBALS.ModelLength(NumberArg(FirstTypeSpecificArg, 0));
		m_inside = BooleanArg(FirstTypeSpecificArg + 1, false);
	}

	protected override Inventor.AssemblyConstraint CreateConstraint()
	{
		return m_constraints.AddTangentConstraint(oProxy1, oProxy2, m_inside, m_offset);
	}
}
