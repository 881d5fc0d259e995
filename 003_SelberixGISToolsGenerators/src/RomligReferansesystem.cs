/*
 * Holds the fields that describe one spatial reference system: its scope, code, source, owner,
 * info link, code space and code version.
 */
namespace Selberix.GISTools.Generators
{
    public class RomligReferansesystem
    {
        public int Id { get; set; }
        public string Omfang { get; set; }
        public string Identifikasjonskode { get; set; }
        public string Kildenavn { get; set; }
        public string AnsvarligOrganisasjon { get; set; }
        public string Infolenke { get; set; }
        public string Koderom { get; set; }
        public string Kodeversjon { get; set; }
    }
}
