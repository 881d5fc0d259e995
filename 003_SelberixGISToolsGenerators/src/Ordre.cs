/*
 * Holds the data of one order; the nullable submission time stays null until set, and the order
 * prints as its product specification's Kortnavn.
 */
using System;


namespace Selberix.GISTools.Generators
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
        /// Throws NullReferenceException when Produktspesifikasjon has not been set.
        /// </summary>
        public override string ToString()
        {
            return Produktspesifikasjon.Kortnavn;
        }
    }


}
