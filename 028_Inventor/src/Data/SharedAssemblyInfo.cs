using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// A shared assembly that the ref chains of a model reference: its file and the chains that
	/// hold a reference now. A chain that gave its reference back stays known as an inactive
	/// referencer until it is removed.
	/// </summary>
	class SharedAssemblyInfo
	{
		private readonly List<string> m_active = new List<string>();
		private readonly List<string> m_inactive = new List<string>();

		public SharedAssemblyInfo(Inventor.AssemblyDocument doc)
		{
			FileName = doc.FullFileName;
		}

		public string FileName { get; private set; }

		public int RefCount
		{
			get { return m_active.Count; }
		}

		public void AddReference(string refChain)
		{
			m_active.Add(refChain);
		}

		public void RemoveReference(string refChain)
		{
			if (m_active.Remove(refChain))
				m_inactive.Add(refChain);
		}

		/// <summary>Forgets an inactive referencer; false when the chain is none.</summary>
		public bool RemoveInactiveReferencer(string refChain)
		{
			return m_inactive.Remove(refChain);
		}
	}
}
