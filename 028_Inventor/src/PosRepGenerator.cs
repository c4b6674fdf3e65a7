/*
 * Writes a PosRep element whose single Name attribute comes from evaluating the part's Name rule.
 */
using Inventor;
using Intent.Adopt;


class PosRepGenerator : SignatureGenerator {
	public PosRepGenerator() {
	}

	public override unsafe void GenerateComponentSignature() {
		// The name starts as null and is filled through the ref argument that evaluateRule
		// receives for m_part.
		string name = null;

		Module1.evaluateRule(m_part, "Name", ref name);

		// The element is opened and closed at once, so it has no child elements.
		m_writer.WriteStartElement("PosRep");
		m_writer.WriteAttributeString("Name", name);
		m_writer.WriteEndElement();
	}
}
