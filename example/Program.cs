// The host's part, and no more: loads the plug-in, runs one operation and prints its answer.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Serialization;
using nfsecomum;

namespace example
{
    /// <summary>
    /// Command-line host for one plug-in call. Every failure, including missing arguments, ends in
    /// exit code 1 with only the exception message on standard error.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                // The host runs in pt-BR: the plug-in reads decimals with ',' as separator.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
                IPluginSolucao plugin = new plugins.plugin_simpliss();
                // args[0] names the operation; with no arguments this indexing throws and Main
                // returns 1. Versao and RetornaURLs need nothing more, and the plug-in fills
                // resposta through ref.
                string operacao = args[0], resposta = null;

                if (operacao == "Versao")
                {
                    plugin.Versao(ref resposta);
                    Console.WriteLine(resposta);
                    return 0;
                }
                if (operacao == "RetornaURLs")
                {
                    string homologacao = null;
                    plugin.RetornaURLs(ref resposta, ref homologacao);
                    Console.WriteLine("producao: " + resposta);
                    Console.WriteLine("homologacao: " + homologacao);
                    return 0;
                }

                string url = args[2];
                // resto is the index where the optional certificate file and password begin. It is
                // 3, right after url, or 5 for the synchronous send, whose args[3] and args[4]
                // hold two numbers.
                int resto = operacao == "EnviarLoteRpsSincrono" ? 5 : 3;
                // The file and the password must both be given, or no certificate is passed. For
                // example, "EnviarLoteRps req.xml url a.pfx pw" has Length 5 > 4, so args[3] and
                // args[4] are used, while a file alone (Length 4) gives null.
                X509Certificate2 certificado = args.Length > resto + 1 ? new X509Certificate2(args[resto], args[resto + 1]) : null;

                switch (operacao)
                {
                    case "EnviarLoteRps":
                        plugin.BeltaroEnviarLoteRps(Ler<nfsetipos.BeltaroEnviarLoteRpsEnvio>(args[1]), url, certificado, ref resposta);
                        break;
                    case "EnviarLoteRpsSincrono":
                        // args[3] and args[4] are parsed as the plug-in's tentativas and
                        // intervalo. Text that is not an integer throws FormatException, so Main
                        // returns 1.
                        plugin.BeltaroEnviarLoteRpsSincrono(Ler<nfsetipos.BeltaroEnviarLoteRpsEnvio>(args[1]), url, certificado, int.Parse(args[3]), int.Parse(args[4]), ref resposta);
                        break;
                    case "ConsultarLoteRps":
                        plugin.BeltaroConsultarLoteRps(Ler<nfsetipos.BeltaroConsultarLoteRpsEnvio>(args[1]), url, certificado, ref resposta);
                        break;
                    case "CancelarNfse":
                        plugin.BeltaroCancelarNfse(Ler<nfsetipos.BeltaroCancelarNfseEnvio>(args[1]), url, certificado, ref resposta);
                        break;
                    case "ConsultarNfse":
                        plugin.BeltaroConsultarNfse(Ler<nfsetipos.BeltaroConsultarNfseEnvio>(args[1]), url, certificado, ref resposta);
                        break;
                    case "ConsultarNfseRps":
                        plugin.BeltaroConsultarNfseRps(Ler<nfsetipos.BeltaroConsultarNfseRpsEnvio>(args[1]), url, certificado, ref resposta);
                        break;
                    default:
                        throw new ArgumentException("Operação desconhecida: " + operacao);
                }
                Console.WriteLine(resposta);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Reads the XML file at arquivo into T. Its root must be the element that T's XmlRoot
        /// describes, otherwise Deserialize throws and Main returns 1.
        /// </summary>
        private static T Ler<T>(string arquivo)
        {
            using (Stream s = File.OpenRead(arquivo))
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }
    }
}
