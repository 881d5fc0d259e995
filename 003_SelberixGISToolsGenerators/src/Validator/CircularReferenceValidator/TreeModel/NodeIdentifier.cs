namespace Selberix.GISTools.Generators.Validator.CircularReferenceValidator.TreeModel
{
    /// <summary>
    /// Identifies the type a tree node stands for; ToString gives its name.
    /// </summary>
    public interface NodeIdentifier
    {
        bool IsSameIdentifier(object obj);
    }
}
