using System;

namespace Intent.Adoption.Internal
{
	/// <summary>This exception is thrown whenever we fail to create an attribute set.</summary>
	[Serializable]
	public class CreateAttributeSetException : AdoptException
	{
		public CreateAttributeSetException(string attributeSet, Exception ex) 
			: base(AdoptError.CreateAttributeSetFailed, ex)
		{
			// The error parameters are the attribute set name followed by the inner exception's
			// message.
			SetErrorParams(new object[] {attributeSet, ex.Message });
		}
	}

	/// <summary>This exception is thrown whenever we fail to create an attribute on an attribute set.</summary>
	[Serializable]
	public class CreateAttributeException : AdoptException
	{
		public CreateAttributeException(string attributeSet, string attribute, Exception ex) 
			: base(AdoptError.CreateAttributeFailed, ex)
		{
			// The error parameters are ordered set name, attribute name, then the inner
			// exception's message.
			SetErrorParams(new object[] {attributeSet, attribute, ex.Message });
		}
	}
}
