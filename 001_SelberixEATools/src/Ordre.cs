/*
 * Data holder for an Ordre that points to one Produktspesifikasjon. TidInnsendt is nullable while
 * TidOpprettet is not.
 */
using System;

namespace Selberix.EA.Tools
{
    public class Ordre
    {
        public int Id { get; set; }
        public string BrukerId { get; set; }
        public Produktspesifikasjon Produktspesifikasjon { get; set; }
        public DateTime TidOpprettet { get; set; }
        public DateTime? TidInnsendt { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Returns the specification's Kortnavn, and throws NullReferenceException when
        /// Produktspesifikasjon is unset.
        /// </summary>
        public override string ToString()
        {
            return this.Produktspesifikasjon.Kortnavn;
        }
    }
}
