namespace EA {
 // Signatures of every EA member that 001 and 003 call (see EA-SURFACE.md); bodies are placeholders. dynamic = what EA returns as a VARIANT.
 public class Repository {
  public Repository() {}
  public string ConnectionString { get; set; }
  public Collection Models { get; set; }
  public int LibraryVersion { get; set; }
  public bool SuppressEADialogs { get; set; }
  public Element GetElementByID(int ElementID) => null;
  public Element GetElementByGuid(string GUID) => null;
  public Package GetPackageByID(int PackageID) => null;
  public Package GetPackageByGuid(string GUID) => null;
  public Attribute GetAttributeByGuid(string GUID) => null;
  public Package GetTreeSelectedPackage() => null;
  public dynamic GetTreeSelectedObject() => null;
  public Project GetProjectInterface() => null;
  public DocumentGenerator CreateDocumentGenerator() => null;
  public bool OpenFile(string FilePath) => false;
  public void CloseFile() {}
  public void Exit() {}
  public void RefreshModelView(int PackageID) {}
  public void OpenDiagram(int DiagramID) {}
  public void CloseDiagram(int DiagramID) {}
  public void CreateOutputTab(string Name) {}
  public void EnsureOutputVisible(string Name) {}
  public void WriteOutput(string Name, string String, int ID) {}
 }
 public class Collection : System.Collections.IEnumerable {
  public System.Collections.Generic.IEnumerator<dynamic> GetEnumerator() => null;
  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => null;
  public short Count { get; set; }
  public dynamic AddNew(string Name, string Type) => null;
  public dynamic GetAt(short index) => null;
  public dynamic GetByName(string Name) => null;
  public void Refresh() {}
 }
 public interface IDualPackage {
  Element Element { get; }
  Collection Elements { get; }
  Collection Packages { get; }
 }
 public class Package : IDualPackage {
  public string Name { get; set; }
  public string PackageGUID { get; set; }
  public int PackageID { get; set; }
  public Element Element { get; set; }
  public Collection Elements { get; set; }
  public Collection Packages { get; set; }
  public Collection Diagrams { get; set; }
  public bool Update() => false;
 }
 public class Element {
  public string Name { get; set; }
  public string Alias { get; set; }
  public string Stereotype { get; set; }
  public string StereotypeEx { get; set; }
  public string Notes { get; set; }
  public string Type { get; set; }
  public string MetaType { get; set; }
  public string Abstract { get; set; }
  public string Gentype { get; set; }
  public string Tag { get; set; }
  public int ElementID { get; set; }
  public string ElementGUID { get; set; }
  public int PackageID { get; set; }
  public bool Locked { get; set; }
  public Collection Attributes { get; set; }
  public Collection AttributesEx { get; set; }
  public Collection Connectors { get; set; }
  public Collection TaggedValues { get; set; }
  public Collection Constraints { get; set; }
  public Collection Elements { get; set; }
  public Collection Realizes { get; set; }
  public bool Update() => false;
  public void Refresh() {}
  public string GetLastError() => null;
 }
 public class Attribute {
  public string Name { get; set; }
  public string Alias { get; set; }
  public string Type { get; set; }
  public string Notes { get; set; }
  public string Default { get; set; }
  public string Stereotype { get; set; }
  public string StereotypeEx { get; set; }
  public string AttributeGUID { get; set; }
  public int AttributeID { get; set; }
  public int ClassifierID { get; set; }
  public bool IsID { get; set; }
  public string LowerBound { get; set; }
  public string UpperBound { get; set; }
  public Collection TaggedValues { get; set; }
  public bool Update() => false;
  public string GetLastError() => null;
 }
 public class Connector {
  public string Name { get; set; }
  public string Notes { get; set; }
  public string Type { get; set; }
  public string MetaType { get; set; }
  public string Subtype { get; set; }
  public string Stereotype { get; set; }
  public string StereotypeEx { get; set; }
  public string Direction { get; set; }
  public string TransitionEvent { get; set; }
  public int ConnectorID { get; set; }
  public int ClientID { get; set; }
  public int SupplierID { get; set; }
  public int StartPointX { get; set; }
  public int StartPointY { get; set; }
  public int EndPointX { get; set; }
  public int EndPointY { get; set; }
  public ConnectorEnd ClientEnd { get; set; }
  public ConnectorEnd SupplierEnd { get; set; }
  public Collection TaggedValues { get; set; }
  public bool Update() => false;
 }
 public class ConnectorEnd {
  public int Aggregation { get; set; }
  public string Cardinality { get; set; }
  public bool IsNavigable { get; set; }
  public string Role { get; set; }
  public Collection TaggedValues { get; set; }
 }
 public class TaggedValue {
  public string Name { get; set; }
  public string Value { get; set; }
  public string Notes { get; set; }
  public bool Update() => false;
 }
 public class AttributeTag {
  public string Name { get; set; }
  public string Value { get; set; }
  public string Notes { get; set; }
  public bool Update() => false;
 }
 public class ConnectorTag {
  public string Name { get; set; }
  public string Value { get; set; }
  public bool Update() => false;
 }
 public class RoleTag {
  public string Tag { get; set; }
  public string Value { get; set; }
  public bool Update() => false;
 }
 public class Constraint {
  public string Name { get; set; }
  public string Notes { get; set; }
  public string Type { get; set; }
 }
 public class Diagram {
  public string Name { get; set; }
  public string Notes { get; set; }
  public string DiagramGUID { get; set; }
  public int DiagramID { get; set; }
  public string ExtendedStyle { get; set; }
  public Collection DiagramObjects { get; set; }
  public bool Update() => false;
 }
 public class DiagramObject {
  public int ElementID { get; set; }
  public int left { get; set; }
  public int top { get; set; }
  public bool ShowInheritedAttributes { get; set; }
  public bool ShowPackageAttributes { get; set; }
  public bool ShowPrivateAttributes { get; set; }
  public bool ShowProtectedAttributes { get; set; }
  public bool ShowPublicAttributes { get; set; }
  public bool Update() => false;
 }
 public class Project {
  public string ExportPackageXMI(string PackageGUID, EnumXMIType XMIType, int DiagramXML, int DiagramImage, int FormatXML, int UseDTD, string FileName) => null;
  public string ImportPackageXMI(string PackageGUID, string FileName, int ImportDiagrams, int StripGUID) => null;
  public string GUIDtoXML(string GUID) => null;
  public bool LayoutDiagramEx(string DiagramGUID, int LayoutStyle, int Iterations, int LayerSpacing, int ColumnSpacing, bool SavetoDiagram) => false;
  public string SaveDiagramImageToFile(string FileName) => null;
 }
 public enum EnumXMIType { xmiEADefault }
 public enum DocumentBreak { breakPage }
 public enum DocumentType { dtDOCX }
 public enum DocumentPageOrientation { pagePortrait }
 public class DocumentGenerator {
  public bool NewDocument(string TemplateName) => false;
  public bool SetPageOrientation(DocumentPageOrientation Orientation) => false;
  public bool InsertBreak(DocumentBreak Break) => false;
  public bool InsertText(string Text, string Style) => false;
  public bool InsertTableOfContents() => false;
  public bool DocumentElement(int ElementID, int NestingLevel, string TemplateName) => false;
  public bool DocumentDiagram(int DiagramID, int NestingLevel, string TemplateName) => false;
  public bool SaveDocument(string FileName, DocumentType nDocType) => false;
  public string GetLastError() => null;
 }
}
namespace EA { static class Host { static void Main(string[] args) {} } }
