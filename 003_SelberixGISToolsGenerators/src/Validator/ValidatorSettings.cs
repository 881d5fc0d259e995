/*
 * Holds three get-only flags, fixed by the constructor, that select validation for GML, for SOSI
 * and for database.
 */
namespace Selberix.GISTools.Generators.Validator
{
	public class ValidatorSettings
	{
		public bool ValidateForGml { get; }
		public bool ValidateForSosi { get; }
		public bool ValidateForDatabase { get; }

		public ValidatorSettings(
			bool validateForGml,
			bool validateForSosi,
			bool validateForDatabase)
		{
			ValidateForGml = validateForGml;
			ValidateForSosi = validateForSosi;
			ValidateForDatabase = validateForDatabase;
		}
	}
}
