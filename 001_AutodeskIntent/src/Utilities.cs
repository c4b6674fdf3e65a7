using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Language;
using Autodesk.Intent.Properties;


namespace Autodesk.Intent
{
    /// <summary>
    /// Provides access to a variety of Intent utilities.
    /// </summary>
    public sealed class Utilities
    {
        internal Utilities()
        {
        }


        /// <summary>
        /// Compares Intent names by converting them to token IDs, so names that differ only in case
        /// count as equal.
        /// </summary>
        private class IntentNameEqualityComparerImpl : IEqualityComparer<String>
        {

            private readonly Utilities m_utils;

            public IntentNameEqualityComparerImpl(Utilities utils )
            {
                m_utils = utils;
            }
            public bool Equals(string x, string y)
            {
                return m_utils.EqualsName(x, y);
            }


            /// <summary>
            /// The hash must agree with Equals: names equal as token IDs differ at most in case, so
            /// a case-insensitive ordinal hash keeps equal names in the same bucket.
            /// </summary>
            public int GetHashCode(string obj)
            {
                // Null is rejected here although EqualsName treats two nulls as equal, so a null
                // key cannot be hashed in a set or dictionary built on this comparer.
                if (obj == null)
                {
                    throw new ArgumentNullException("obj");
                }

                return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
            }
        }

        /// <summary>
        /// Shared across all Utilities instances; the comparer keeps the instance that first
        /// created it.
        /// </summary>
        private static IEqualityComparer<string> TheIntentNameEqualityComparer;



        /// <summary>
        /// Gets an IEqualityComparer&lt;string&gt; that considers two Intent identifiers
        /// equal if they are the same when converted to token IDs.  
        /// The reason that this is required is that two strings that are not equal
        /// according to String.Equals(), might still be equal when converted to a token ID.
        ///  For example, "fuZZy.mOO" and "Fuzzy.moo" are not equal according to String.Equals,
        ///  but since they differ only in case, their token IDs are the same.
        /// <br/>
        /// Note that the comparer can only perform correctly on strings containing valid Intent
        /// name literals, i.e. one-part names such as "C1" or two-part names such as "C1.p3" ,
        /// but <b>not three-part names</b>.
        /// 
        /// </summary>
        public IEqualityComparer<string> IntentNameEqualityComparer
        {
            get
            {
                // Lazy creation without a lock; two threads may each build one, and either result
                // behaves the same.
                if (TheIntentNameEqualityComparer == null)
                {
                    TheIntentNameEqualityComparer = new IntentNameEqualityComparerImpl(this);
                }
                return TheIntentNameEqualityComparer;
            }
        }

        /// <summary>
        /// Gets debug information about matching library configuration.
        /// </summary>
        public String ConfigurationReport
        {
            get { return DFKWrapper.ConfigurationReport; }
        }

        /// <summary>
        /// Returns a unique name built from up to an arbitrary prefix.
        /// </summary>
        public String UniqueName(String rootWord)
        {
            return Kernel.Utils.UniqueName(rootWord);
        }

        /// <summary>
        /// Through taking out or adding prefixes, this function will take a proposed name
        /// that is not valid and coerce it into one that IS valid.
        /// </summary>
        public String CoerceName(String rootWord)
        {
            return Kernel.Utils.CoerceName(rootWord);
        }

        /// <summary>
        /// Returns true if given string is a valid Intent identifier.
        /// </summary>
        public bool IsValidIdentifier(String name)
        {
	    return IntentSourceUtil.IsValidIdentifier(name);
        }

	/// <summary>
	/// Returns true if given string is a valid Intent name.
	/// Names are ActionNames, AttributeNames, Design names,
	/// library names, and external reference names. 
	/// Reserved words are considered valid names.
	/// This checks that all parts of a two-part name are valid.
	/// Three-part names are not valid names.
	/// </summary>
	public bool IsValidName( String name )
	{
		return IntentSourceUtil.IsValidName( name );
        }

	/// <summary>
	/// Verify the valiidity of a word to be used as an identifier.  If not, 
	/// we will throw an exception.
	/// </summary>
	/// <param name="name"></param>
	internal void VerifyValidIdentifier(String name)
	{
		if (!IntentSourceUtil.IsValidIdentifier(name))
		{
			// Shared by all the Verify methods: an invalid name raises ArgumentOutOfRangeException
			// carrying the rejected value.
			throw new ArgumentOutOfRangeException("name", name, Resources.NoFurtherInfoAvailable);
		}
	}
	internal void VerifyValidParameterName(String name)
	{
		if (!IntentSourceUtil.IsValidParameterName(name))
		{
			throw new ArgumentOutOfRangeException("name", name, Resources.NoFurtherInfoAvailable);
		}
	}
    internal void VerifyValidNameLiteral(String name)
    {
        if (!IntentSourceUtil.IsValidNameLiteral(name))
        {
            throw new ArgumentOutOfRangeException("name", name, Resources.NoFurtherInfoAvailable);
        }
    }

    /// <summary>
    /// Returns true if the given source contains a valid portion of Intent code that can
    /// be used as the right hand side of a rule, e.g. "Rule R as Any = {Source}".
    /// Note that the result is not guaranteed if the source is already an assignment statement
    /// or contains any of the following: *;&lt;@%:O{}
    /// </summary>
    public bool IsValidFormula(Source formula)
    {
		// Wraps the formula as the right-hand side of a placeholder rule in a throwaway design, so
		// the parser checks it in context. The formula goes through String.Format, so braces
		// inside it would break the format string.
		String pseudoDesign = 
		"Design %%DesignThatWeWantToUseAsPlaceholder " + "\r\n" +
		"    Rule RuleThatWeWantToUseAsPlaceholder as Any = {0}" + "\r\n" +
		"End Design";
		bool rc = false;
		try
		{
			// Only a ParserException counts as "invalid"; any other exception from the compile
			// passes through to the caller.
			DFKWrapper.CompileString("%%DesignThatWeWantToUseAsPlaceholder", String.Format(pseudoDesign, formula));
			rc = true;
		}
		catch (ParserException)
		{
		}
		return rc;
    }

    /// <summary>
    /// Returns true if the two names (conforming to ^name|^name.^name) 
    /// equal each other. Equivalent to converting both names to token ID instances 
    /// and then comparing, but with graceful handling of invalid identifiers:
    /// two nulls are equal, a null and a non-null name are not, a valid and an invalid
    /// name literal are not, and two invalid name literals cause an exception.
    /// </summary>
	/// <param name="name1">First name to compare</param>
	/// <param name="name2">Second name to compare</param>
    public bool EqualsName(string name1, string name2)
    {
    	bool isNull1 = name1 == null;
    	bool isNull2 = name2 == null;
    	// Null handling comes first because the name checks and TokenID need non-null strings.
    	if (isNull1 && isNull2)
        	{
        		return true;
        	}
    	
    	if( isNull1 || isNull2 )
        	{
        		return false;
    		}
    
    	// Each name is checked before building a TokenID, so one invalid literal yields false
    	// instead of an exception.
    	bool name1Valid = IntentSourceUtil.IsValidNameLiteral(name1);
    	bool name2Valid = IntentSourceUtil.IsValidNameLiteral(name2);
    	
    	if( name1Valid && name2Valid )
    	{
    		TokenID ti1 = new TokenID( name1 );
    		TokenID ti2 = new TokenID( name2 );
    		return ti1 == ti2;
		}
		else 
		{
			if( name1Valid || name2Valid )
			{
				// can't compare one name, and one bad literal
				return false;
			}
			else
			{
				// neither is a valid name literal
	    			throw new ArgumentOutOfRangeException();
			}
		}
    }

    /// <summary>
    /// Returns a new instance of RefChain corresponding to a string representation of a RefChain.
    /// </summary>
    /// <param name="refChain">null will yield an empty RefChain</param>
    public RefChain MakeRefChain(string refChain)
    {
        // Null input gives an empty chain instead of reaching the RefChain string parser.
        if (refChain == null)
        {
            return new RefChain();
        }
        return new RefChain(refChain);
    }

    /// <summary>
    /// Returns the <see cref="Part"/> resulting from the evaluation of the string given,
    /// on the active root, or null if it cannot be evaluated.
    /// </summary>
    public Part GetPart(string refChainStr)
    {
        try
        {
            RefChain refChain = new RefChain(refChainStr);
            // Resolved against the active root at call time. Any IntentException, from parsing or
            // from evaluation, becomes null; a result that is not a Part throws
            // InvalidCastException.
            return (Part)IntentAPI.Instance.ActiveRoot[refChain];
        }
        catch (IntentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Find the nearest common parent of two parts in the same model.
    /// </summary>
    /// <param name="part1"></param>
    /// <param name="part2"></param>
    public Part CommonParent(Part part1, Part part2)
    {
        if (part1 == null)
        {
            throw new ArgumentNullException("part1");
        }

        if (part2 == null)
        {
            throw new ArgumentNullException("part2");
        }

        // The common parent is computed from the two reference chains' token lists, not from live
        // part objects.
        object commonParent = DFKWrapper.CommonParent(part1.RefChain.TokenIDList, part2.RefChain.TokenIDList);
        Value value = Value.ValueFromObject(commonParent);
        return value.ToPart();
    }

    /// <summary>
    /// Clears any pending updates.
    /// </summary>
    public void UndoManagerAbort()
    {
        UndoManager.Abort();
    }

    /// <summary>
    /// Names starting with "%" are hidden without reading annotations, so getAnnotations is only
    /// invoked for other names. A null name throws NullReferenceException here.
    /// </summary>
    internal static bool IsHidden(String name, Func<Annotations> getAnnotations)
    {
        if (name.StartsWith("%", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        var ann = getAnnotations();
        bool value = ann.GetValue("%%Hidden", false);
        if (value)
        {
            return true;
        }
        // Any %%Obsolete annotation hides the item, whatever its content.
        if (ann["%%Obsolete"] != null)
        {
            return true;
        }
        return false;
    }
    }
}
