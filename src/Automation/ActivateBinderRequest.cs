/*
 * Holds the five names and the value of a desktop automation request; when the object is
 * serialized to XML, each property is written as an attribute rather than as a child element.
 */
using System.Xml.Serialization;

namespace PrivaLia.AppClient.Automation
{
    public class ActivateBinderRequest
    {
        [XmlAttribute(AttributeName = "binderName")]
        public string BinderName { get; set; }

        [XmlAttribute(AttributeName = "sheetName")]
        public string SheetName { get; set; }

        [XmlAttribute(AttributeName = "tableName")]
        public string TableName { get; set; }

        [XmlAttribute(AttributeName = "fieldName")]
        public string FieldName { get; set; }

        [XmlAttribute(AttributeName = "fieldValue")]
        public string FieldValue { get; set; }
    }
}
