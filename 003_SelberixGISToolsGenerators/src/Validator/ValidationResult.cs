namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// One finding of a rule: its severity, message, the id of the element, attribute or connector it
    /// is about, and the rule that made it.
    /// </summary>
    public class ValidationResult
    {
        public enum SeverityType
        {
            Error,
            Warning
        }

        public SeverityType Severity { get; }
        public string Message { get; }
        public int ObjectId { get; }
        public BaseValidator Rule { get; }

        public ValidationResult(SeverityType severity, string message, int objectId, BaseValidator rule)
        {
            Severity = severity;
            Message = message;
            ObjectId = objectId;
            Rule = rule;
        }

        public bool IsSeverity(SeverityType severity)
        {
            return Severity == severity;
        }

        public override string ToString()
        {
            return (Severity == SeverityType.Error ? "Feil " : "Advarsel ") + Rule.GetRuleId() + ": " + Message;
        }
    }
}
