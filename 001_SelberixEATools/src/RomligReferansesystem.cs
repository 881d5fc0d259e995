/*
 * Data holder for one RomligReferansesystem: an int Id plus seven string properties grouped in the
 * crs region, with no behavior or validation.
 */
namespace Selberix.EA.Tools
{
    public class RomligReferansesystem
    {
        public int Id { get; set; }

        #region crs
        public string Omfang { get; set; }
        public string Identifikasjonskode { get; set; }
        public string Kildenavn { get; set; }
        public string AnsvarligOrganisasjon { get; set; }
        public string Infolenke { get; set; }        
        public string Koderom { get; set; }
        public string Kodeversjon { get; set; }
        #endregion
    }
}
