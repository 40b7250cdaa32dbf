/*
 * Each test gets a local ServicoNfse of its own on a loopback port, a pt-BR thread culture, and no
 * leftover complementos.txt or nfse.log; Dispose stops the service, restores the culture and
 * deletes complementos.txt again. The helpers load sample requests from example/ by XML
 * deserialization and send them through the plug-in with the test certificate. Each helper returns
 * the plug-in's raw answer string. The XML helpers then read those answers, or the last request
 * the service received, by local element name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using nfsecomum;
using Xunit;

// The tests change the culture, complementos.txt, nfse.log and the service's state: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Each test gets a fresh stand-in service on a free loopback port, the plug-in as the host holds
    /// it, the pt-BR culture of the host and the sample requests of example/.
    /// </summary>
    public abstract class ComServico : IDisposable
    {
        /// <summary>
        /// Static, so it is resolved before any instance field; the certificado initializer below
        /// needs it.
        /// </summary>
        protected static readonly string Raiz = AcharRaiz();
        protected readonly IPluginSolucao plugin = new plugins.plugin_simpliss();
        protected readonly nfse_servico.ServicoNfse servico;
        protected readonly string url;
        /// <summary>
        /// Every send helper passes this certificate to the plug-in.
        /// </summary>
        protected readonly X509Certificate2 certificado = new X509Certificate2(Path.Combine(Raiz, "stubs", "teste.pfx"), "teste");
        /// <summary>
        /// Captured before the constructor switches to pt-BR, so Dispose can restore whatever
        /// culture the runner thread had.
        /// </summary>
        private readonly CultureInfo culturaAnterior = Thread.CurrentThread.CurrentCulture;

        protected ComServico()
        {
            TcpListener porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)porta.LocalEndpoint).Port + "/";
            porta.Stop();
            servico = new nfse_servico.ServicoNfse(url);
            servico.Iniciar();
            // Set after the service starts, on the test thread that calls the plug-in, so decimal
            // text such as "900,00" is read the pt-BR way.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // File.Delete does not throw for a missing file. These are the same relative paths the
            // tests later write and read.
            File.Delete("complementos.txt");
            File.Delete("nfse.log");
        }

        public void Dispose()
        {
            // nfse.log is left in place here; only the constructor removes it.
            servico.Parar();
            Thread.CurrentThread.CurrentCulture = culturaAnterior;
            File.Delete("complementos.txt");
        }

        /// <summary>
        /// Walks up one parent at a time from the test binaries until a folder holding nfse.slnx
        /// appears, and returns that folder as the root for stubs/ and example/. Trimming the
        /// trailing separator is what makes GetDirectoryName climb: "/r/tests/bin/" becomes
        /// "/r/tests/bin", then "/r/tests".
        /// </summary>
        private static string AcharRaiz()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "nfse.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            return dir;
        }

        /// <summary>
        /// Re-reads and deserializes the file on every call, so a test can edit the object it gets
        /// without affecting later calls.
        /// </summary>
        protected static T Exemplo<T>(string nome)
        {
            using (Stream s = File.OpenRead(Path.Combine(Raiz, "example", nome + ".xml")))
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        /// <summary>
        /// i is zero-based over ListaRps; an index past its end throws.
        /// </summary>
        protected static nfsetipos.tcInfDeclaracaoPrestacaoServico Rps(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, int i)
        {
            return envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
        }

        /// <summary>
        /// The plug-in answers through the ref string, which starts as null; the helper returns
        /// whatever the plug-in left there.
        /// </summary>
        protected string EnviarLote(nfsetipos.BeltaroEnviarLoteRpsEnvio envio)
        {
            string resposta = null;
            plugin.BeltaroEnviarLoteRps(envio, url, certificado, ref resposta);
            return resposta;
        }

        /// <summary>
        /// Only the protocol is overwritten; credentials and every other field come from the
        /// ConsultarLoteRps sample.
        /// </summary>
        protected string ConsultarLote(string protocolo)
        {
            nfsetipos.BeltaroConsultarLoteRpsEnvio envio = Exemplo<nfsetipos.BeltaroConsultarLoteRpsEnvio>("ConsultarLoteRps");
            envio.ConsultarLoteRpsEnvio.Protocolo = protocolo;
            string resposta = null;
            plugin.BeltaroConsultarLoteRps(envio, url, certificado, ref resposta);
            return resposta;
        }

        /// <summary>
        /// Only the range's starting number is set; the rest of the range stays as in the sample.
        /// </summary>
        protected string ConsultarNfse(string numero)
        {
            nfsetipos.BeltaroConsultarNfseEnvio envio = Exemplo<nfsetipos.BeltaroConsultarNfseEnvio>("ConsultarNfse");
            envio.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial = numero;
            string resposta = null;
            plugin.BeltaroConsultarNfse(envio, url, certificado, ref resposta);
            return resposta;
        }

        protected string CancelarNfse(string numero)
        {
            nfsetipos.BeltaroCancelarNfseEnvio envio = Exemplo<nfsetipos.BeltaroCancelarNfseEnvio>("CancelarNfse");
            envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = numero;
            string resposta = null;
            plugin.BeltaroCancelarNfse(envio, url, certificado, ref resposta);
            return resposta;
        }

        /// <summary>The RPS (InfRps) of the last lot that reached the service.</summary>
        protected XElement[] RpsRecebidos()
        {
            // Parses the service's last received request, so this reflects the lot of the most
            // recent EnviarLote.
            return Elementos(Xml(servico.UltimaRequisicao), "InfRps");
        }

        protected static XElement[] Elementos(XElement raiz, string nome)
        {
            // Matches on local name only, so namespace prefixes don't matter; Descendants excludes
            // raiz itself and keeps document order.
            return raiz.Descendants().Where(e => e.Name.LocalName == nome).ToArray();
        }

        /// <summary>The text of the first element so named under raiz, or null.</summary>
        protected static string Valor(XElement raiz, string nome)
        {
            XElement e = Elementos(raiz, nome).FirstOrDefault();
            return e == null ? null : e.Value;
        }

        /// <summary>
        /// Null or malformed text throws here, which fails the calling test.
        /// </summary>
        protected static XElement Xml(string resposta)
        {
            return XDocument.Parse(resposta).Root;
        }
    }
}
