/*
 * Sends each log message both to the Enterprise Architect output window, in the tab named by
 * category, and to the .NET Trace listeners.
 */
using EA;
using System.Diagnostics;

namespace Selberix.GISTools.Generators
{
    public class RepositoryLogger
    {
        private readonly Repository _repository;

        public RepositoryLogger(Repository repository)
        {
            _repository = repository;
        }

        public void Log(string message, string category = "System")
        {
            // The last argument is the item ID that EA ties to the output line; 0 links the line
            // to no element.
            _repository.WriteOutput(category, message, 0);
            Trace.WriteLine(message);
        }

        public void LogDebug(string message, string category = "System")
        {
        }
    }
}
