/*
 * Writes a VirtualComponent element that wraps the common component rule values, and clears
 * hasPosition when the generator is built.
 */
using Intent.Adopt;

class VirtualComponentGenerator : ComponentGenerator {
	public VirtualComponentGenerator() {
		hasPosition = false;
	}

	public override void GenerateComponentSignature() {
		// Start and end must stay paired around the common values so that those values are nested
		// inside this element.
		m_writer.WriteStartElement("VirtualComponent");
		WriteCommonComponentRuleValues();
		m_writer.WriteEndElement();
	}
}
