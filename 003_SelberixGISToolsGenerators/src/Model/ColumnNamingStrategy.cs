namespace Selberix.GISTools.Generators.Model
{
    /// <summary>
    /// Sets the resolved name of every column in the model.
    /// </summary>
    public interface ColumnNamingStrategy
    {
        void ResolveColumnNames(SqlModel model);
    }
}
