/*
 * Holds the key choices for generated tables: the primary key type, whether "lokalid" is used, its
 * type, and whether id attributes act as keys. The foreign key type and the referenced column name
 * are both derived from the lokalid flag.
 */
using System;

namespace Selberix.GISTools.Generators.Model
{
    public class PrimaryKeySettings
    {
        private readonly string _dataTypePrimaryKey;
        private readonly bool _useLokalId;
        private readonly string _dataTypeLocalId;
        private readonly bool _useIdAttributesAsPrimaryKeys;

        /// <summary>
        /// The lokalid type defaults to "characterstring", and id attributes are off unless
        /// requested.
        /// </summary>
        public PrimaryKeySettings(string dataTypePrimaryKey, bool useLokalId, string dataTypeLocalId = "characterstring", bool useIdAttributesAsPrimaryKeys = false)
        {
            _dataTypePrimaryKey = dataTypePrimaryKey;
            _useLokalId = useLokalId;
            _dataTypeLocalId = dataTypeLocalId;
            _useIdAttributesAsPrimaryKeys = useIdAttributesAsPrimaryKeys;
        }

        public bool UseIdAttributesAsPrimaryKeys()
        {
            return _useIdAttributesAsPrimaryKeys;
        }
        
        public bool UseLocalId()
        {
            return _useLokalId;
        }

        public string PrimaryKeyDatatype()
        {
            return _dataTypePrimaryKey;
        }

        public string GetDataTypeLocalId()
        {
            return _dataTypeLocalId;
        }

        public string GetDataTypeForForeignKeys()
        {
            // When lokalid is enabled, its type wins over the primary key type.
            if (_useLokalId)
            {
                return _dataTypeLocalId;
            }

            // PostgreSQL's serial is an auto-incrementing integer, so a column referencing it gets
            // plain "integer"; any other type, such as "uuid", passes through unchanged.
            return _dataTypePrimaryKey.Equals("serial", StringComparison.InvariantCultureIgnoreCase) ? "integer" : _dataTypePrimaryKey;
        }

        public string GetNameOfForeignKeyReferenceColumn()
        {
            // The column is "objid" by default, or "lokalid" when lokalid is enabled.
            var referenceColumnName = "objid";
            if (_useLokalId)
            {
                referenceColumnName = "lokalid";
            }

            return referenceColumnName;
        }
    }
}
