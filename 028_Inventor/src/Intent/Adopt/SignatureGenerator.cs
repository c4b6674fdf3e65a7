using System;
using System.Xml;

namespace Intent.Adopt
{
	/// <summary>
	/// Writes the signature of a part of the model to an XmlWriter: an element of its kind with the
	/// values of the rules that make it, so that two parts with the same signature make the same
	/// thing in the host.
	/// </summary>
	internal abstract unsafe class SignatureGenerator
	{
		protected XmlWriter m_writer;
		protected void* m_part;

		/// <summary>Writes the part's signature.</summary>
		public void Generate(XmlWriter writer, void* part)
		{
			m_writer = writer;
			m_part = part;
			GenerateComponentSignature();
		}

		public abstract void GenerateComponentSignature();

		protected void WriteRuleValue(string ruleName)
		{
			WriteRuleValue(ruleName, false);
		}

		/// <summary>
		/// Writes a rule's value as its formula text. A rule that the part does not have is left
		/// out, unless it is required: then the part's missing rule is an error.
		/// </summary>
		protected void WriteRuleValue(string ruleName, bool required)
		{
			uint rule = (uint)(int)new Autodesk.Intent.Kernel.TokenID(ruleName);
			if (!required && !Autodesk.Intent.Kernel.lowapi.partGetAllRules(m_part, false).Contains(new Autodesk.Intent.Kernel.TokenID(ruleName)))
				return;
			object value = Autodesk.Intent.Kernel.Conversion.FromIntentValue(Autodesk.Intent.Kernel.lowapi.evalRuleOfPart(rule, m_part));
			m_writer.WriteStartElement("Rule");
			m_writer.WriteAttributeString("Name", ruleName);
			m_writer.WriteString(Autodesk.Intent.Value.ValueFromObject(value).ToFormula());
			m_writer.WriteEndElement();
		}
	}

	/// <summary>A component of an assembly: its design and, unless it has no geometry, its position.</summary>
	internal abstract class ComponentGenerator : SignatureGenerator
	{
		protected bool hasPosition = true;

		protected void WriteCommonComponentRuleValues()
		{
			WriteRuleValue("DesignName", true);
			if (hasPosition)
				WriteRuleValue("Origin");
		}
	}

	/// <summary>A part of a kind of its family: an element of the family with its kind, and the kind's own rule values.</summary>
	internal abstract class KindGenerator : SignatureGenerator
	{
		private readonly string m_element;
		private readonly string m_kind;

		protected KindGenerator(string element, string kind)
		{
			m_element = element;
			m_kind = kind;
		}

		public override void GenerateComponentSignature()
		{
			m_writer.WriteStartElement(m_element);
			m_writer.WriteAttributeString("Kind", m_kind);
			WriteCommonRuleValues();
			FillInDetails();
			m_writer.WriteEndElement();
		}

		protected virtual void WriteCommonRuleValues()
		{
		}

		protected abstract void FillInDetails();
	}

	/// <summary>An assembly constraint between two entities, each given by its part and its name.</summary>
	internal abstract class ConstraintGenerator : KindGenerator
	{
		protected ConstraintGenerator(string kind) : base("Constraint", kind)
		{
		}

		protected override void WriteCommonRuleValues()
		{
			WriteRuleValue("part1");
			WriteRuleValue("entity1");
			WriteRuleValue("part2");
			WriteRuleValue("entity2");
		}
	}

	internal abstract class AssemblyFeatureGenerator : KindGenerator
	{
		protected AssemblyFeatureGenerator(string kind) : base("Feature", kind)
		{
		}
	}

	/// <summary>An occurrence pattern of components.</summary>
	internal abstract class OccurrencePatternGenerator : KindGenerator
	{
		protected OccurrencePatternGenerator(string kind) : base("Pattern", kind)
		{
		}

		protected override void WriteCommonRuleValues()
		{
			WriteRuleValue("components");
		}
	}

	internal abstract class PosRepOverrideGenerator : KindGenerator
	{
		protected PosRepOverrideGenerator(string kind) : base("Override", kind)
		{
		}
	}

	/// <summary>A work feature of an assembly: its name, state and origin.</summary>
	internal abstract class WorkFeatureGenerator : KindGenerator
	{
		protected WorkFeatureGenerator(string kind) : base("WorkFeature", kind)
		{
		}

		protected override void WriteCommonRuleValues()
		{
			WriteRuleValue("Name");
			WriteRuleValue("Grounded?");
			WriteRuleValue("Visible?");
			WriteRuleValue("Origin");
		}
	}
}
