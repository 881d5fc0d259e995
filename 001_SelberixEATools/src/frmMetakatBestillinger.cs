/*
 * Loads an order by its number and, when the order carries a product specification, builds that
 * specification and a diagram into the package selected in the tree. Hent calls the order service
 * at the base URL in the settings and reads the JSON reply into _ordre, and Opprett is enabled
 * only after such a read succeeds. Opprett then uses _ordre together with the repository from
 * SetRep, so SetRep must run before it. A failed read shows the HTTP status or the error text in
 * the label.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using EA;
using log4net;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Fetches an order from the order service and builds its product specification into the
    /// selected package.
    /// </summary>
    public partial class frmMetakatBestillinger : Form
    {
        private Repository _repository;
        // 003's copy of the order, which GeneratorMetakatProduktspesifikasjon takes.
        private Selberix.GISTools.Generators.Ordre _ordre;

        public frmMetakatBestillinger()
        {
            InitializeComponent();
        }

        public void SetRep(Repository rep)
        {
            _repository = rep;
        }

        private void btnHent_Click(object sender, EventArgs e)
        {
            // Clearing the old order first means a failed lookup cannot leave Opprett enabled for
            // an earlier order.
            _ordre = null;
            btnOpprett.Enabled = false;
            var ordreid = txtOrdreId.Text.Trim();
            try
            {
                //henter bestillingen fra tjeneste, som Generator_ISO19131_Dokumentasjon
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(Properties.Settings.Default.Metakat_baseurl);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Result blocks the UI thread until the reply arrives, and a failure comes
                    // wrapped in an AggregateException.
                    var response = client.GetAsync("api/admin/Bestilling/" + ordreid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        _ordre = response.Content.ReadAsAsync<Selberix.GISTools.Generators.Ordre>().Result;
                    }
                    else
                    {
                        lblProduktspesifikasjon.Text = "Fant ikke bestilling " + ordreid + " (" + (int)response.StatusCode + ")";
                    }
                }
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps the AggregateException from the blocking calls, so the
                // inner error message is shown.
                lblProduktspesifikasjon.Text = "Kunne ikke hente bestilling " + ordreid + ": " + ex.GetBaseException().Message;
            }

            // Covers both a failed read, where _ordre is null and the error text stays, and an
            // order without a product specification.
            if (_ordre?.Produktspesifikasjon != null)
            {
                lblProduktspesifikasjon.Text = _ordre.Produktspesifikasjon.Kortnavn;
                btnOpprett.Enabled = true;
            }
        }

        private void btnOpprett_Click(object sender, EventArgs e)
        {
            var package = _repository.GetTreeSelectedPackage();
            var generator = new GeneratorMetakatProduktspesifikasjon(_repository, LogManager.GetLogger(typeof(frmMetakatBestillinger)));
            // The specification is built before the diagram is drawn in the same package.
            generator.OpprettProduktspesifikasjon(_ordre, package);
            generator.OpprettDiagram(package);
            _repository.WriteOutput("System", "Produktspesifikasjon " + _ordre.Produktspesifikasjon.Kortnavn + " opprettet i pakke " + package.Name, 0);
            Close();
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
