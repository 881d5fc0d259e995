/*
 * Class, datatype and code-list tables are all Regular; the other kinds name relation tables.
 */
namespace Selberix.GISTools.Generators.Model
{
    public enum TableType
    {
        Regular,
        ManyToManyRelationTable,
        OneToManyCodeListRelationTable,
        OneToManyDatatypeRelationTable,
        OneToManyPrimitiveRelationTable
    }
}
