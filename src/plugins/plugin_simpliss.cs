/*
 * Translates host NFS-e requests held in nfsetipos types into the nfse_simpliss proxy types, sends
 * them through NfseService, and turns each reply back into host XML placed in resposta. Every
 * operation follows the same path. A Converte method builds the proxy request, XmlSerializer turns
 * it into text for the log, and lot sends and cancellations pass through AssinadorXml. The text is
 * then deserialized back into an object and sent, and the reply is serialized, logged, converted
 * and serialized again. The synchronous lot send chains the send, a polling loop over
 * ConsultarSituacaoLoteRps and a final BeltaroConsultarLoteRps, reading Protocolo and Situacao out
 * of the reply text by plain string search. The only instance state is param, which each request
 * method overwrites just before its proxy call, and every call also sets process-wide
 * ServicePointManager options.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using nfsecomum;
using nfse_simpliss;
using nfsetipos;

namespace plugins
{
    /// <summary>
    /// Plugin implementing IPluginSolucao for this service. Each public Beltaro method converts the
    /// host request, serializes and logs it, signs it where required and calls the proxy. It then
    /// converts the reply and returns it as host XML in resposta. All calls are synchronous and
    /// block the caller.
    /// </summary>
    public class plugin_simpliss : IPluginSolucao
    {
        public plugin_simpliss() {}
        /// <summary>
        /// Value the host receives from Versao. VERSAO below is used only inside the log lines that
        /// each public operation writes first.
        /// </summary>
        private const string VERSAONOVA = "12";
        private const string VERSAO     = "v12 26/10/2022";
        private const string NAMESPACE = "http://www.simpliss.com.br/Nfse/arquivos/nfse_1.xsd";
        /// <summary>
        /// Credential pair passed as the second argument of every proxy call: P1 gets the user and
        /// P2 the password. Each request method replaces it right before calling the service, so it
        /// never carries values from one call into the next.
        /// </summary>
        private nfse_simpliss.ddDuasStrings param = null;

        /// <summary>
        /// Reports the version through the ref parameter; the host gets the short VERSAONOVA
        /// string, not the longer text used in logs.
        /// </summary>
        public void Versao(ref string versao)
        {
            versao = VERSAONOVA;
        }

        /// <summary>
        /// The production address comes back empty, so only the test endpoint is supplied from
        /// here; the url argument of every operation decides where requests actually go.
        /// </summary>
        public void RetornaURLs(ref string producao, ref string homologacao)
        {
            // An empty production URL leaves it to the caller to supply the real address.
            producao     = "";
            homologacao  = "http://wshomologacao.simplissweb.com.br/nfseservice.svc";
        }

        /// <summary>
        /// Sends a lot of RPS and returns the converted reply as nfsetipos.EnviarLoteRpsResposta
        /// XML in resposta. It needs envio.EnviarLoteRpsEnvio, its LoteRps and CpfCnpj,
        /// envio.Credenciais and the complement arrays used by ConverteEnviarLoteRpsEnvio.
        /// Exceptions from conversion, signing, XML parsing or the proxy are not caught here and
        /// reach the caller.
        /// </summary>
        public void BeltaroEnviarLoteRps(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            // Logged first so that a failure in any later step still shows which operation and
            // plugin build were running.
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroEnviarLoteRps " + VERSAO);

            // converte para os tipos da solução
            nfse_simpliss.EnviarLoteRpsEnvio orig = ConverteEnviarLoteRpsEnvio(envio.EnviarLoteRpsEnvio, envio);

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // Serialize writes the whole document into the memory stream. Rewinding to position 0
            // and reading Length bytes recovers it. The 512000 given to MemoryStream is only an
            // initial capacity, so larger documents still fit.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.EnviarLoteRpsEnvio));
            x.Serialize(strem, orig);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            // The bytes are decoded as UTF-8 into xmlAux, which is both logged and parsed into the
            // XmlDocument below.
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlAux);

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml parses the serialized request. Malformed text throws XmlException here,
            // before any network call is made.
            xmlDoc.LoadXml(xmlAux);

            // With a null certificate both signing calls are skipped and the lot goes out
            // unsigned. The client-certificate block further down is skipped as well.
            if (certificado != null)
            {
                // Certificate version and expiry go to the log only, which helps trace rejections
                // caused by an expired certificate.
                nfsecomum.Log.WriteLine("certificado versao: " + certificado.Version);
                nfsecomum.Log.WriteLine("certificado expira: " + certificado.GetExpirationDateString());

                // AssinaXML is called first with InfRps and then with LoteRps on the same
                // document, which it receives by ref, so the second call sees the result of the
                // first.
                AssinadorXml.AssinaXML(certificado, "InfRps", "id", null, ref xmlDoc);
                AssinadorXml.AssinaXML(certificado, "LoteRps", "id", null, ref xmlDoc);
            }
            // OuterXml re-reads the document after signing. This text is what gets logged and
            // deserialized back, so any change AssinaXML made to the document is included.
            xmlAux = xmlDoc.OuterXml;

            nfsecomum.Log.WriteLine("ENVIO assinado\r\n" + xmlAux);

            // The proxy method takes an EnviarLoteRpsEnvio object, not text, so the signed XML is
            // written into a fresh stream, rewound and deserialized. XmlSerializer keeps only the
            // content the proxy type maps.
            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            x = new XmlSerializer(typeof(nfse_simpliss.EnviarLoteRpsEnvio));
            // From here on orig is the object rebuilt from the signed text, not the one
            // ConverteEnviarLoteRpsEnvio returned.
            orig = (nfse_simpliss.EnviarLoteRpsEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            // A new proxy is created on every call and pointed at the caller's url, so no
            // connection settings carry over between operations through this object.
            nfsews.Url = url;
            // ServicePointManager settings are process-wide. Turning off Expect100Continue makes
            // every later HTTP POST in the process send its body without first waiting for a
            // 100-Continue reply.
            ServicePointManager.Expect100Continue = false;
            // Also process-wide: from now on TLS 1.2, 1.1 and 1.0 are all allowed for every new
            // connection the process opens, not just for this proxy.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            // A given certificate is attached for TLS client authentication only when the URL
            // starts with "https". The check is case-sensitive, so a URL with an uppercase scheme
            // sends none.
            if (url.StartsWith("https") && certificado != null)
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            // A new credential object is filled from the host request just before the proxy call
            // that uses it.
            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // The proxy's current Timeout is passed in as the fallback, so the proxy default stays
            // unless a positive Timeout is configured for the lot's CNPJ.
            nfsews.Timeout = BuscaComplementoTimeout(envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.EnviarLoteRpsResposta resp = nfsews.RecepcionarLoteRps(orig, param);

            // The raw proxy reply is serialized only so it can be written to the log before
            // conversion.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.EnviarLoteRpsResposta));
            x.Serialize(strem, resp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + xmlAux);

            // ConverteEnviarLoteRpsResposta maps NumeroLote, DataRecebimento, Protocolo and
            // message lists into the host types.
            nfsetipos.EnviarLoteRpsResposta origResp = ConverteEnviarLoteRpsResposta(resp);

            // resposta receives the host-format XML. BeltaroEnviarLoteRpsSincrono then searches
            // this text for a Protocolo element.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfsetipos.EnviarLoteRpsResposta));
            x.Serialize(strem, origResp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            resposta = System.Text.Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Sends a lot, then polls its status up to tentativas times, waiting intervalo seconds
        /// between queries. It ends with either a lot query reply, a fixed E99 message or the send
        /// errors renamed as a lot query reply. The whole wait blocks the calling thread.
        /// </summary>
        public void BeltaroEnviarLoteRpsSincrono(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroEnviarLoteRpsSincrono " + VERSAO);
            // The first step is an ordinary asynchronous send; its host XML is what the protocol
            // search below reads.
            BeltaroEnviarLoteRps(envio, url, certificado, ref resposta);

            // A reply without a Protocolo element means the lot was not accepted, so no polling
            // happens.
            if (!resposta.Contains("<Protocolo"))
            {
                // Replace renames every occurrence, the opening and closing root tags included.
                // The send errors therefore reach the host shaped as a ConsultarLoteRpsResposta.
                resposta = resposta.Replace("EnviarLoteRpsResposta", "ConsultarLoteRpsResposta");
            }
            else
            {
                //pega o protocolo do lote de rps
                int indiceInicio = resposta.IndexOf("<Protocolo");
                // Cuts the text from the first "<Protocolo" onwards. The value lies between the
                // first '>' after that point and "</Protocolo>".
                string str = resposta.Substring(indiceInicio);
                indiceInicio = str.IndexOf(">") + 1;
                int indiceFim    = str.IndexOf("</Protocolo>");
                // Example: "...<Protocolo>AB12</Protocolo>..." gives indiceInicio just past '>'
                // and indiceFim at the closing tag, so protocolo is "AB12".
                string protocolo = str.Substring(indiceInicio, indiceFim - indiceInicio);

                // The query request reuses the lot's CPF/CNPJ, its element choice, the municipal
                // registration and the credentials from the send request. The same env object is
                // later passed to BeltaroConsultarLoteRps.
                nfsetipos.BeltaroConsultarLoteRpsEnvio env = new nfsetipos.BeltaroConsultarLoteRpsEnvio();
                env.ConsultarLoteRpsEnvio                    = new nfsetipos.ConsultarLoteRpsEnvio();
                env.ConsultarLoteRpsEnvio.Prestador          = new nfsetipos.tcIdentificacaoPrestador();
                env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj  = new nfsetipos.tcCpfCnpj();
                env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item = envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item;
                env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.ItemElementName = envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.ItemElementName;
                env.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal = envio.EnviarLoteRpsEnvio.LoteRps.InscricaoMunicipal;
                // Only the extracted protocol ties the query to the lot just sent.
                env.ConsultarLoteRpsEnvio.Protocolo          = protocolo;
                env.Credenciais                              = new nfsetipos.tcCredenciais();
                env.Credenciais.Usuario                      = envio.Credenciais.Usuario;
                env.Credenciais.Senha                        = envio.Credenciais.Senha;

                // consulta...
                string situacao = "1";
                // situacao starts at "1". A zero or negative tentativas skips the loop and ends in
                // the fixed "not yet processed" reply.
                int tentativa = 0;
                // Example: with tentativas 3, intervalo 5 and a lot that stays at 1, the loop
                // makes 3 queries and sleeps 5 seconds after each, 15 seconds in all.
                while (tentativa < tentativas)
                {
                    // Each query overwrites resposta with the reply text built by
                    // ConsultarSituacaoLoteRps.
                    ConsultarSituacaoLoteRps(env, url, certificado, ref resposta);

                    // The Situacao value is taken by the same text search used for Protocolo.
                    // Example: "<Situacao>2</Situacao>" yields "2".
                    indiceInicio = resposta.IndexOf("<Situacao");
                    if (indiceInicio >= 0)
                    {
                        str = resposta.Substring(indiceInicio);
                        indiceInicio = str.IndexOf(">") + 1;
                        indiceFim = str.IndexOf("</Situacao>");
                        situacao = str.Substring(indiceInicio, indiceFim - indiceInicio);
                    }
                    else
                    {
                        // A message list without any Situacao ends polling at once, and the errors
                        // are returned renamed as a lot query reply.
                        if (resposta.Contains("<ListaMensagemRetorno"))
                        {
                            resposta = resposta.Replace("ConsultarSituacaoLoteRpsResposta", "ConsultarLoteRpsResposta");
                            return;
                        }
                    }
                    // When neither Situacao nor a message list appears, situacao keeps its
                    // previous value and polling goes on.
                    nfsecomum.Log.WriteLine("Situacao: " + situacao);

                    // Only "3" or "4" stops the loop early. Any other text, such as "0" from a
                    // reply carrying only a message, keeps it polling until the attempts run out.
                    if (situacao.Equals("3") || situacao.Equals("4")) { break; }
                    // intervalo is in seconds and Thread.Sleep takes milliseconds, hence the
                    // factor of 1000.
                    System.Threading.Thread.Sleep(intervalo * 1000);
                    tentativa++;
                }

                // Still "1" or "2" after all attempts gives the fixed E99 reply. Any other value,
                // for example "0", goes on to fetch the lot.
                if (situacao.Equals("1") || situacao.Equals("2"))
                {
                    // Built as literal text with no namespace on the root. It replaces whatever
                    // the last status query returned.
                    resposta = "<ConsultarLoteRpsResposta><ListaMensagemRetorno><MensagemRetorno><Codigo>E99</Codigo><Mensagem>O lote ainda não foi processado</Mensagem><Correcao>Consulte o lote novamente mais tarde</Correcao></MensagemRetorno></ListaMensagemRetorno></ConsultarLoteRpsResposta>";
                }
                else
                {
                    // Situation 3 or 4 fetches the lot itself. BeltaroConsultarLoteRps queries the
                    // situation once more before doing so.
                    BeltaroConsultarLoteRps(env, url, certificado, ref resposta);
                }
            }
        }

        /// <summary>
        /// Fetches a lot by protocol. It first asks for the lot status and returns early while that
        /// status is 1 or 2 or when only messages come back. Otherwise it calls ConsultarLoteRps
        /// and returns the converted nfsetipos.ConsultarLoteRpsResposta XML.
        /// </summary>
        public void BeltaroConsultarLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroConsultarLoteRps " + VERSAO);
            // Copies the provider identification, protocol and credentials into a new request
            // object. Only the status query below uses this copy; the lot query itself converts
            // envio directly.
            nfsetipos.BeltaroConsultarLoteRpsEnvio env = new nfsetipos.BeltaroConsultarLoteRpsEnvio();
            env.ConsultarLoteRpsEnvio                    = new nfsetipos.ConsultarLoteRpsEnvio();
            env.ConsultarLoteRpsEnvio.Prestador          = new nfsetipos.tcIdentificacaoPrestador();
            env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj  = new nfsetipos.tcCpfCnpj();
            env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item = envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item;
            env.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.ItemElementName = envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.ItemElementName;
            env.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal = envio.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal;
            env.ConsultarLoteRpsEnvio.Protocolo          = envio.ConsultarLoteRpsEnvio.Protocolo;
            env.Credenciais                              = new nfsetipos.tcCredenciais();
            env.Credenciais.Usuario                      = envio.Credenciais.Usuario;
            env.Credenciais.Senha                        = envio.Credenciais.Senha;

            // Fills resposta with the status reply text, which the early returns below may hand
            // back to the host as is.
            ConsultarSituacaoLoteRps(env, url, certificado, ref resposta);

            // "?" marks a reply that has neither Situacao nor a message list; such a reply still
            // goes on to the full lot query.
            string situacao = "?";

            int indiceInicio = resposta.IndexOf("<Situacao");
            if (indiceInicio >= 0)
            {
                string str = resposta.Substring(indiceInicio);
                indiceInicio = str.IndexOf(">") + 1;
                int indiceFim = str.IndexOf("</Situacao>");
                situacao = str.Substring(indiceInicio, indiceFim - indiceInicio);

                // Statuses 1 and 2 return the status reply renamed to ConsultarLoteRpsResposta
                // instead of querying the lot.
                if (situacao.Equals("1") || situacao.Equals("2"))
                {
                    // Replace swaps every occurrence of the name, so the opening and closing tags
                    // stay matched.
                    resposta = resposta.Replace("ConsultarSituacaoLoteRpsResposta", "ConsultarLoteRpsResposta");
                    return;
                }
            }
            else
            {
                // Without a Situacao, a message list alone also returns the renamed status reply.
                if (resposta.Contains("<ListaMensagemRetorno"))
                {
                    resposta = resposta.Replace("ConsultarSituacaoLoteRpsResposta", "ConsultarLoteRpsResposta");
                    return;
                }
            }
            // Reached for "?" and for any Situacao other than 1 or 2, for example 3 or 4.
            nfsecomum.Log.WriteLine("Situacao: " + situacao);

            // converte para os tipos da solução
            nfse_simpliss.ConsultarLoteRpsEnvio orig = ConverteConsultarLoteRpsEnvio(envio.ConsultarLoteRpsEnvio);

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // The lot query is not signed; serialization here serves the log and the round trip
            // below.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.ConsultarLoteRpsEnvio));
            x.Serialize(strem, orig);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlAux);

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml only checks that the text is well-formed; the document is not changed, and
            // xmlAux itself is written back below.
            xmlDoc.LoadXml(xmlAux);

            // The unchanged text is deserialized back into the proxy type, the same round trip the
            // signed operations use.
            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarLoteRpsEnvio));
            // From here orig is the object rebuilt from text.
            orig = (nfse_simpliss.ConsultarLoteRpsEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            nfsews.Url = url;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            if (url.StartsWith("https") && certificado != null)
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // The timeout setting is looked up by the provider CPF/CNPJ of the incoming query.
            nfsews.Timeout = BuscaComplementoTimeout(envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.ConsultarLoteRpsResposta resp = nfsews.ConsultarLoteRps(orig, param);

            // The raw proxy reply is serialized for the log.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarLoteRpsResposta));
            x.Serialize(strem, resp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + xmlAux);

            // ConverteConsultarLoteRpsResposta sets Situacao 3 for a message list and 4 for an
            // NFS-e list, and converts only the first NFS-e.
            nfsetipos.ConsultarLoteRpsResposta origResp = ConverteConsultarLoteRpsResposta(resp);

            // The converted reply replaces the status text that resposta held until now.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfsetipos.ConsultarLoteRpsResposta));
            x.Serialize(strem, origResp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            resposta = System.Text.Encoding.UTF8.GetString(buffer);
        }


        /// <summary>
        /// Cancels one NFS-e. The request is converted, signed, sent, and the reply is returned as
        /// nfsetipos.CancelarNfseResposta XML. Signing has no null check, so this operation needs a
        /// certificate.
        /// </summary>
        public void BeltaroCancelarNfse(nfsetipos.BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroCancelarNfse " + VERSAO);
            // converte para os tipos da solução
            nfse_simpliss.CancelarNfseEnvio orig = ConverteCancelarNfseEnvio(envio.CancelarNfseEnvio);

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // Serializes the converted cancellation request so it can be parsed for signing.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.CancelarNfseEnvio));
            x.Serialize(strem, orig);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlAux);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlAux);

            // Only InfPedidoCancelamento is handed to AssinaXML, with the "id" argument as in the
            // lot send.
            AssinadorXml.AssinaXML(certificado, "InfPedidoCancelamento", "id", null, ref xmlDoc);

            // The signed text replaces xmlAux and is logged, then deserialized into the object
            // that is sent.
            xmlAux = xmlDoc.OuterXml;

            nfsecomum.Log.WriteLine("ENVIO assinado\r\n" + xmlAux);

            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            // The proxy call needs an object, so the signed text becomes a CancelarNfseEnvio
            // again.
            x = new XmlSerializer(typeof(nfse_simpliss.CancelarNfseEnvio));
            orig = (nfse_simpliss.CancelarNfseEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            nfsews.Url = url;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            // Here the certificate is attached whenever the URL starts with "https", without a
            // separate check on certificado.
            if (url.StartsWith("https"))
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // The timeout lookup uses the CPF/CNPJ inside the NFS-e identification of the
            // cancellation request.
            nfsews.Timeout = BuscaComplementoTimeout(envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.CancelarNfseResposta cancelarNfseResposta = nfsews.CancelarNfse(orig, param);

            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.CancelarNfseResposta));
            x.Serialize(strem, cancelarNfseResposta);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            // resp2 keeps the serialized raw reply, separate from resposta.
            string resp2 = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + resp2);

            // ConverteCancelarNfseResposta handles either a message list or a cancellation
            // confirmation.
            nfsetipos.CancelarNfseResposta origResp = ConverteCancelarNfseResposta(cancelarNfseResposta);

            // resposta is set to the converted reply in host format.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfsetipos.CancelarNfseResposta));
            x.Serialize(strem, origResp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            resposta = System.Text.Encoding.UTF8.GetString(buffer);

            // The text logged under this heading is resp2, the serialized proxy reply.
            nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resp2);
        }


        /// <summary>
        /// Looks up one NFS-e by number. Only NumeroNfseInicial of the host range request is used.
        /// A reply whose text has neither CompNfse nor ListaMensagemRetorno gets a fixed "NFSe não
        /// localizada." message.
        /// </summary>
        public void BeltaroConsultarNfse(nfsetipos.BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroConsultarNfse " + VERSAO);
            // converte para os tipos da solução
            nfse_simpliss.ConsultarNfseEnvio orig = ConverteConsultarNfseEnvio(envio.ConsultarNfseFaixaEnvio);

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // The query is not signed; the serialized text is only logged and fed through the
            // usual round trip.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseEnvio));
            x.Serialize(strem, orig);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlAux);

            XmlDocument xmlDoc = new XmlDocument();
            // Parsing only checks well-formedness; the same text is deserialized below.
            xmlDoc.LoadXml(xmlAux);

            // Rebuilds the request object from the unchanged text.
            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseEnvio));
            orig = (nfse_simpliss.ConsultarNfseEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            nfsews.Url = url;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            if (url.StartsWith("https") && certificado != null)
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // Timeout lookup uses the provider CPF/CNPJ of the range request.
            nfsews.Timeout = BuscaComplementoTimeout(envio.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.ConsultarNfseResposta resp = nfsews.ConsultarNfse(orig, param);

            // This serialized reply text drives the branch below as well as the log.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseResposta));
            x.Serialize(strem, resp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + xmlAux);
            // The branch is chosen by text search, not by the reply's type: a serialized NFS-e
            // list contains "CompNfse" and an error reply contains "ListaMensagemRetorno".
            int indiceInicio = xmlAux.IndexOf("CompNfse");
            if (indiceInicio == -1)
                indiceInicio = xmlAux.IndexOf("ListaMensagemRetorno");
            // Either name found sends the reply through ConverteConsultarNfseResposta, which
            // returns only the first NFS-e.
            if (indiceInicio != -1)
            {
                // ConverteConsultarNfseResposta has its own "Erro" branch for a null Item, but it
                // only runs when one of the two names was found above.
                nfsetipos.ConsultarNfseFaixaResposta origResp = ConverteConsultarNfseResposta(resp);

                strem = new System.IO.MemoryStream(512000);
                x = new XmlSerializer(typeof(nfsetipos.ConsultarNfseFaixaResposta));
                x.Serialize(strem, origResp);
                strem.Seek(0, System.IO.SeekOrigin.Begin);
                buffer = new Byte[strem.Length];
                strem.Read(buffer, 0, (int)strem.Length);
                resposta = System.Text.Encoding.UTF8.GetString(buffer);
            }
            else
            {
                    // Literal host reply with code E99, carrying the namespace on the root, used
                    // when neither name appears in the reply text.
                    xmlAux = "<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                     "<MensagemRetorno>" +
                                            "<Codigo>E99</Codigo>" +
                                            "<Mensagem>NFSe não localizada.</Mensagem>" +
                                     "</MensagemRetorno>" +
                                "</ListaMensagemRetorno>" +
                            "</ConsultarNfseFaixaResposta>";

                resposta = xmlAux;
            }

            // In the converted branch xmlAux still holds the raw proxy reply, so that is what this
            // line logs; in the other branch it is the fixed message.
            nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + xmlAux);
        }

        /// <summary>
        /// Looks up the NFS-e issued for one RPS, identified by number, series and type. It returns
        /// nfsetipos.ConsultarNfseRpsResposta XML with either messages or the converted NFS-e.
        /// </summary>
        public void BeltaroConsultarNfseRps(nfsetipos.BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_simpliss BeltaroConsultarNfseRps " + VERSAO);
            // converte para os tipos da solução
            nfse_simpliss.ConsultarNfseRpsEnvio orig = ConverteConsultarNfseRpsEnvio(envio.ConsultarNfseRpsEnvio);

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // Serializes the request for the log and the round trip; no signing is done for this
            // query.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseRpsEnvio));
            x.Serialize(strem, orig);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlAux);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlAux);

            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseRpsEnvio));
            orig = (nfse_simpliss.ConsultarNfseRpsEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            nfsews.Url = url;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            if (url.StartsWith("https") && certificado != null)
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            // Fresh credentials for this call, taken from the host request.
            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // Timeout lookup uses the provider CPF/CNPJ of the RPS query.
            nfsews.Timeout = BuscaComplementoTimeout(envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.ConsultarNfseRpsResposta resp = nfsews.ConsultarNfsePorRps(orig, param);

            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarNfseRpsResposta));
            x.Serialize(strem, resp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            // xmlAux2 holds the serialized raw reply, used only for logging.
            string xmlAux2 = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + xmlAux2);

            // The converter tells a message list from a single CompNfse by the reply item's exact
            // runtime type.
            nfsetipos.ConsultarNfseRpsResposta origResp = ConverteConsultarNfseRpsResposta(resp);

            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfsetipos.ConsultarNfseRpsResposta));
            x.Serialize(strem, origResp);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            // resposta receives the converted host XML.
            resposta = System.Text.Encoding.UTF8.GetString(buffer);

            // As in the cancellation, this logs the raw reply text kept in xmlAux2.
            nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + xmlAux2);
        }


        /// <summary>
        /// Asks the service for a lot's processing status by protocol and leaves in resposta a
        /// ConsultarSituacaoLoteRpsResposta text that callers search for Situacao and
        /// ListaMensagemRetorno. Both BeltaroEnviarLoteRpsSincrono and BeltaroConsultarLoteRps rely
        /// on that shape. It is private, and its only input is the host lot query request.
        /// </summary>
        private void ConsultarSituacaoLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            // converte para os tipos da solução
            nfse_simpliss.ConsultarSituacaoLoteRpsEnvio envioConsulta = new nfse_simpliss.ConsultarSituacaoLoteRpsEnvio();
            envioConsulta.Prestador = new nfse_simpliss.tcIdentificacaoPrestador();
            // The CPF/CNPJ Item is copied into Cnpj whatever its element choice, so a CPF would be
            // sent in the Cnpj field.
            envioConsulta.Prestador.Cnpj = envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item;
            envioConsulta.Prestador.InscricaoMunicipal = envio.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal;
            envioConsulta.Protocolo = envio.ConsultarLoteRpsEnvio.Protocolo;

            // serializa objeto;
            System.IO.Stream strem = new System.IO.MemoryStream(512000);
            // Serialization here serves the log and the round trip; the status query is not
            // signed.
            System.Xml.Serialization.XmlSerializer x = new XmlSerializer(typeof(nfse_simpliss.ConsultarSituacaoLoteRpsEnvio));
            x.Serialize(strem, envioConsulta);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            string xmlAux = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("ENVIO CONSULTA SITUACAO\r\n" + xmlAux);

            // The unchanged text is deserialized back before sending, as in the other query
            // methods.
            strem = new System.IO.MemoryStream(512000);
            buffer = System.Text.Encoding.UTF8.GetBytes(xmlAux);
            strem.Write(buffer, 0, buffer.Length);
            strem.Seek(0, System.IO.SeekOrigin.Begin);

            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarSituacaoLoteRpsEnvio));
            envioConsulta = (nfse_simpliss.ConsultarSituacaoLoteRpsEnvio)x.Deserialize(strem);

            // cria proxy
            nfse_simpliss.NfseService nfsews = new nfse_simpliss.NfseService();
            nfsews.Url = url;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            if (url.StartsWith("https") && certificado != null)
            {
                nfsews.ClientCertificates.Add(certificado);
            }

            // Credentials come from the host request passed in, which the callers fill from the
            // original request.
            param = new nfse_simpliss.ddDuasStrings();
            param.P1 = envio.Credenciais.Usuario;
            param.P2 = envio.Credenciais.Senha;

            // Timeout lookup uses the same provider CPF/CNPJ as the request body.
            nfsews.Timeout = BuscaComplementoTimeout(envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item, nfsews.Timeout);

            // envia mensagem, recebe resposta e converte
            nfse_simpliss.ConsultarSituacaoLoteRpsResposta respConsulta = nfsews.ConsultarSituacaoLoteRps(envioConsulta, param);

            // resposta first holds the raw serialized reply. The branches below may rewrite it or
            // replace it completely.
            strem = new System.IO.MemoryStream(512000);
            x = new XmlSerializer(typeof(nfse_simpliss.ConsultarSituacaoLoteRpsResposta));
            x.Serialize(strem, respConsulta);
            strem.Seek(0, System.IO.SeekOrigin.Begin);
            buffer = new Byte[strem.Length];
            strem.Read(buffer, 0, (int)strem.Length);
            resposta = System.Text.Encoding.UTF8.GetString(buffer);

            nfsecomum.Log.WriteLine("RESPOSTA CONSULTA SITUACAO\r\n" + resposta);

            // temItem records whether any entry of the reply's choice array was a string or an
            // sbyte.
            bool temItem = false;

            string mensagem = "";
            // new sbyte() is 0. That 0 is what the fixed reply below carries when only a string
            // item arrives.
            sbyte situacao = new sbyte();

            // An empty array leaves temItem false and the reply text goes to the rewrite path;
            // Items itself is read without a null check.
            if (respConsulta.Items.Length > 0)
            {
                for (int i = 0; i < respConsulta.Items.Length; ++i)
                {
                    // Items is a choice array: a string entry goes to mensagem and an sbyte entry
                    // becomes situacao. Either kind sets temItem, which selects the fixed reply
                    // below. If several entries of one kind appear, the last one wins.
                    if (respConsulta.Items[i].GetType().ToString().Equals("System.String")) { mensagem = respConsulta.Items[i].ToString(); temItem = true; }
                    if (respConsulta.Items[i].GetType().ToString().Equals("System.SByte")) { situacao = (sbyte)respConsulta.Items[i]; temItem = true; }
                }
            }

            // With no items, the raw text is patched instead: the root tag is rebuilt with a
            // Situacao taken from verificarSituacao, and the message-list opening tag is replaced.
            if (!temItem)
            {
                // The search finds where the raw root start tag begins.
                int maioraux = resposta.IndexOf("<ConsultarSituacaoLoteRpsResposta");
                if (maioraux != -1)
                {
                    int maior2 = maioraux;
                    // The first '>' after the root's '<' closes its start tag. The else branch in
                    // the loop only matters if that '>' were not past the '<', which cannot happen
                    // for the first match.
                    int maior = resposta.IndexOf('>', maior2);
                    while (maior != -1)
                    {
                        if (maior > maioraux)
                        {
                            // verificarSituacao runs on the old text before resposta is
                            // reassigned. Everything up to the end of the root start tag, the XML
                            // declaration included, is replaced by a new root with a default
                            // namespace followed by "<Situacao>2</Situacao>" or
                            // "<Situacao>3</Situacao>".
                            resposta = "<ConsultarSituacaoLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><Situacao>" + verificarSituacao(resposta) + "</Situacao>" + resposta.Substring(maior + 1);
                            break;
                        }
                        else
                        {
                            maior2 = maior + 1;
                        }

                        maior = resposta.IndexOf('>', maior2);
                    }
                }

                // The second search runs on the already rewritten text and looks for the
                // message-list opening tag.
                int l = resposta.IndexOf("<ListaMensagemRetorno");
                if (l != -1)
                {
                    int maior2 = l;
                    int maior = resposta.IndexOf('>', l);
                    while (maior != -1)
                    {
                        if (maior > l)
                        {
                            // The opening tag is swapped for a plain "<ListaMensagemRetorno>"
                            // without attributes, from the first '>' after its start.
                            resposta = resposta.Substring(0, l - 1) + "<ListaMensagemRetorno>" + resposta.Substring(maior + 1);
                            break;
                        }
                        else
                        {
                            maior2 = maior + 1;
                        }

                        maior = resposta.IndexOf('>', maior2);
                    }
                }
            }
            else
            {
                // Any string or sbyte item leads here, and the whole reply is replaced by a fixed
                // document. Its Situacao is the sbyte value, or 0 when only a string came back,
                // and its message list always holds E99. When the value is 1 or 2,
                // BeltaroConsultarLoteRps hands this text to the host as is, E99 message included.
                resposta = "<ConsultarSituacaoLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><Situacao>" + situacao.ToString() + "</Situacao><ListaMensagemRetorno><MensagemRetorno><Codigo>E99</Codigo><Mensagem>RPS em processamento.</Mensagem></MensagemRetorno></ListaMensagemRetorno></ConsultarSituacaoLoteRpsResposta>";
            }

            // Logs the final text that callers will search.
            nfsecomum.Log.WriteLine("RESPOSTA CONSULTA SITUACAO\r\n" + resposta);
        }

        #region Conversões de tipos
        /// <summary>
        /// Builds the proxy lot request from the host lot and the complement data in envio.
        /// ListaRps, ComplementoRps and the complement arrays are read by the same index i, so each
        /// must hold at least QuantidadeRps entries in matching order. Configuration flags are read
        /// through Funcoes.FunGenericas.BuscaComplementosConfigurador.
        /// </summary>
        private nfse_simpliss.EnviarLoteRpsEnvio ConverteEnviarLoteRpsEnvio(nfsetipos.EnviarLoteRpsEnvio orig, nfsetipos.BeltaroEnviarLoteRpsEnvio envio)
        {
            nfse_simpliss.EnviarLoteRpsEnvio dest = new nfse_simpliss.EnviarLoteRpsEnvio();

            dest.LoteRps                             = new nfse_simpliss.tcLoteRps();
            // Lot id, number, CNPJ, municipal registration and count are copied one to one.
            dest.LoteRps.id                          = orig.LoteRps.Id;
            dest.LoteRps.NumeroLote                  = orig.LoteRps.NumeroLote;
            // The host CPF/CNPJ Item goes into Cnpj regardless of its element choice.
            dest.LoteRps.Cnpj                        = orig.LoteRps.CpfCnpj.Item;
            dest.LoteRps.InscricaoMunicipal          = orig.LoteRps.InscricaoMunicipal;
            dest.LoteRps.QuantidadeRps               = orig.LoteRps.QuantidadeRps;

            // The array length comes from the declared QuantidadeRps, not from the length of the
            // host ListaRps.
            dest.LoteRps.ListaRps = new nfse_simpliss.tcRps[dest.LoteRps.QuantidadeRps];

            // The flag is read once per lot, lowercased, and compared with "sim" for each service
            // item further down. It is looked up by the provider CPF/CNPJ in ComplementoLote.
            string par = Funcoes.FunGenericas.BuscaComplementosConfigurador(envio.ComplementoLote.DadosPrestador.IdentificacaoPrestador.CpfCnpj.Item, "ValidaQuantidadeValorUnitario").ToLower();

            // Each pass converts one RPS. A host list shorter than QuantidadeRps throws
            // IndexOutOfRangeException.
            for (int i = 0; i < dest.LoteRps.QuantidadeRps; ++i)
            {
                dest.LoteRps.ListaRps[i]                 = new nfse_simpliss.tcRps();
                dest.LoteRps.ListaRps[i].InfRps          = new nfse_simpliss.tcInfRps();

                nfse_simpliss.tcInfRps                   destInfRps = dest.LoteRps.ListaRps[i].InfRps;
                // The host keeps the RPS data inside InfDeclaracaoPrestacaoServico; the proxy type
                // takes it flat in InfRps.
                nfsetipos.tcInfRps                       origInfRps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps;
                nfsetipos.tcInfDeclaracaoPrestacaoServico origInfDecl = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;

                destInfRps.Servico                       = new nfse_simpliss.tcDadosServico();
                nfse_simpliss.tcDadosServico destServico = destInfRps.Servico;
                nfsetipos.tcDadosServico     origServico = origInfDecl.Servico;
                
                // The RPS id is copied as is, so the signature call with "id" above works on the
                // same value.
                destInfRps.id                            = origInfRps.Id;
                destInfRps.IdentificacaoRps              = new nfse_simpliss.tcIdentificacaoRps();
                destInfRps.IdentificacaoRps.Numero       = origInfRps.IdentificacaoRps.Numero;
                destInfRps.IdentificacaoRps.Serie        = origInfRps.IdentificacaoRps.Serie;
                destInfRps.IdentificacaoRps.Tipo         = origInfRps.IdentificacaoRps.Tipo;
                destInfRps.DataEmissao                   = origInfRps.DataEmissao;

                // Maps the host ISS exigibility to the proxy NaturezaOperacao: 1 and 4 give 1, 2
                // and 3 give 3, 5 gives 4, 6 gives 5, 7 gives 6. Any other value leaves
                // NaturezaOperacao at its default.
                switch (origServico.ExigibilidadeISS)
                {
                    case 1:
                    case 4:
                        destInfRps.NaturezaOperacao = 1;
                        break;
                    case 2:
                    case 3:
                        destInfRps.NaturezaOperacao = 3;
                        break;
                    case 5:
                        destInfRps.NaturezaOperacao = 4;
                        break;
                    case 6:
                        destInfRps.NaturezaOperacao = 5;
                        break;
                    case 7:
                        destInfRps.NaturezaOperacao = 6;
                        break;
                }
                // The Specified flag travels with the value, so an unset special regime stays out
                // of the XML.
                destInfRps.RegimeEspecialTributacaoSpecified = origInfDecl.RegimeEspecialTributacaoSpecified;
                destInfRps.RegimeEspecialTributacao      = origInfDecl.RegimeEspecialTributacao;
                destInfRps.OptanteSimplesNacional        = origInfDecl.OptanteSimplesNacional;
                // The host's IncentivoFiscal fills the proxy's IncentivadorCultural.
                destInfRps.IncentivadorCultural          = origInfDecl.IncentivoFiscal;
                destInfRps.Status                        = origInfRps.Status;
                
                // A replaced RPS is copied only when the host request carries one.
                if (origInfRps.RpsSubstituido != null)
                {
                    destInfRps.RpsSubstituido             = new nfse_simpliss.tcIdentificacaoRps();
                    destInfRps.RpsSubstituido.Numero      = origInfRps.RpsSubstituido.Numero;

                    // Only a configured value of exactly "nao" keeps the original series. Any
                    // other value, including an empty or missing setting, sends the series as "E".
                    if (Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.LoteRps.CpfCnpj.Item, "SerieNfseAlterada") == "nao")
                        destInfRps.RpsSubstituido.Serie   = origInfRps.RpsSubstituido.Serie;
                    else
                        destInfRps.RpsSubstituido.Serie   = "E";

                    destInfRps.RpsSubstituido.Tipo        = origInfRps.RpsSubstituido.Tipo;
                }

                // The values block is created fresh for each RPS.
                destServico.Valores                       = new nfse_simpliss.tcValores();
                nfse_simpliss.tcValores           destVals = destServico.Valores;
                nfsetipos.tcValoresDeclaracaoServico origVals = origServico.Valores;

                // Each amount is copied together with its Specified flag, so optional values the
                // host left out stay out.
                destVals.ValorServicos                    = origVals.ValorServicos;
                destVals.ValorDeducoes                    = origVals.ValorDeducoes;
                destVals.ValorDeducoesSpecified           = origVals.ValorDeducoesSpecified;
                destVals.ValorPis                         = origVals.ValorPis;
                destVals.ValorPisSpecified                = origVals.ValorPisSpecified;
                destVals.ValorCofins                      = origVals.ValorCofins;
                destVals.ValorCofinsSpecified             = origVals.ValorCofinsSpecified;
                destVals.ValorInss                        = origVals.ValorInss;
                destVals.ValorInssSpecified               = origVals.ValorInssSpecified;
                destVals.ValorIr                          = origVals.ValorIr;
                destVals.ValorIrSpecified                 = origVals.ValorIrSpecified;
                destVals.ValorCsll                        = origVals.ValorCsll;
                destVals.ValorCsllSpecified               = origVals.ValorCsllSpecified;
                // The host keeps IssRetido on the service; the proxy keeps it inside Valores.
                destServico.Valores.IssRetido             = origServico.IssRetido;
                destVals.ValorIss                         = origVals.ValorIss;
                destVals.ValorIssSpecified                = origVals.ValorIssSpecified;
                destVals.OutrasRetencoes                  = origVals.OutrasRetencoes;
                destVals.OutrasRetencoesSpecified         = origVals.OutrasRetencoesSpecified;
                // BaseCalculo is always emitted, either from a complement or from the fallback
                // computed below.
                destVals.BaseCalculoSpecified             = true;

                // The complement array of entry i decides whether complements are searched at all;
                // when it is null only the fallback base is used.
                if (envio.ComplementoRps[i].Complemento != null)
                {
                    decimal decAux = 0;
                    // Every ComplementoRps entry with the same RPS number and series as entry i is
                    // scanned, entry i itself included.
                    for (int j = 0; j < envio.ComplementoRps.Length; j++)
                    {
                        if (envio.ComplementoRps[j].IdentificacaoRps.Numero == envio.ComplementoRps[i].IdentificacaoRps.Numero
                         && envio.ComplementoRps[j].IdentificacaoRps.Serie == envio.ComplementoRps[i].IdentificacaoRps.Serie)
                        {
                            for (int k = 0; k < envio.ComplementoRps[j].Complemento.Length; k++)
                            {
                                // Base de Cálculo
                                if (envio.ComplementoRps[j].Complemento[k].Nome == "BaseCalculo")
                                {
                                    // Points become commas and the text is parsed under the
                                    // current culture. Under a culture whose decimal separator is
                                    // the comma, "1500.75" becomes "1500,75" and reads as 1500.75.
                                    string deco = envio.ComplementoRps[j].Complemento[k].Valor;
                                    deco = deco.Replace(".", ",");
                                    // A value that fails to parse is only logged, and BaseCalculo
                                    // keeps whatever it had; when several entries match, the last
                                    // valid value wins.
                                    if (decimal.TryParse(deco, out decAux))
                                    {
                                        destVals.BaseCalculo = decAux;
                                    }
                                    else
                                    {
                                        Log.WriteLine("ERRO: conversão complemento de RPS tag <BaseCalculo> - " + deco);
                                    }
                                }
                            }
                            // A non-empty Observacao from a matching complement becomes
                            // OutrasInformacoes; later matches overwrite earlier ones.
                            if (envio.ComplementoRps[j].Observacao != null && envio.ComplementoRps[j].Observacao != "")
                            {
                                destInfRps.OutrasInformacoes = envio.ComplementoRps[j].Observacao;

                                // Longer text is cut to its first 255 characters.
                                if (envio.ComplementoRps[j].Observacao.Length > 255)
                                {
                                    destInfRps.OutrasInformacoes = envio.ComplementoRps[j].Observacao.Substring(0, 255);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only logged; the fallback below still fills BaseCalculo.
                    Log.WriteLine("Não possui tag de complemento de RPS para montar <BaseCalculo>");
                }

                // A zero or negative base, such as when no complement set one, becomes
                // ValorServicos minus whichever deductions and discounts are specified. Example:
                // 1000 with deductions 100 and an unconditional discount of 50 gives 850.
                if (destVals.BaseCalculo <= 0)
                {
                    destVals.BaseCalculo = origVals.ValorServicos;
                    if (origVals.ValorDeducoesSpecified)
                    {
                        destVals.BaseCalculo -= origVals.ValorDeducoes;
                    }
                    if (origVals.DescontoIncondicionadoSpecified)
                    {
                        destVals.BaseCalculo -= origVals.DescontoIncondicionado;
                    }
                    if (origVals.DescontoCondicionadoSpecified)
                    {
                        destVals.BaseCalculo -= origVals.DescontoCondicionado;
                    }
                }

                // The rate is formatted with two decimals in the current culture, points are
                // turned into commas, and the result is parsed again. Under a comma-decimal
                // culture 2.5 gives "2,50" and parses back as 2.50.
                decimal decAux2 = decimal.Parse(origVals.Aliquota.ToString("############0.00").Replace(".", ","));
                // Under a point-decimal culture "2,50" parses as 250, which exceeds the original
                // plus one (3.5), so the second parse with commas turned back into points yields
                // 2.50.
                if (decAux2 > origVals.Aliquota + 1)
                {
                    decAux2 = decimal.Parse(origVals.Aliquota.ToString("############0.00").Replace(",", "."));
                }

                // The rate sent is the two-decimal value rounded by the format, with the host's
                // Specified flag.
                destVals.Aliquota = decAux2;
                destVals.AliquotaSpecified = origVals.AliquotaSpecified;


                // Only IssRetido equal to 1 sends a retained ISS, equal to ValorIss; any other
                // value sends 0 and leaves the element out.
                if (origServico.IssRetido == 1)
                {
                    destVals.ValorIssRetidoSpecified = true;
                    destVals.ValorIssRetido = destVals.ValorIss;
                }
                else
                {
                    destVals.ValorIssRetidoSpecified = false;
                    destVals.ValorIssRetido = 0;
                }

                // Net value is ValorServicos minus retained ISS minus each specified retention and
                // discount. Example: 1000 with retained ISS 50, PIS 6.50 and COFINS 30 gives
                // 913.50.
                destVals.ValorLiquidoNfseSpecified = true;
                destVals.ValorLiquidoNfse = origVals.ValorServicos - destVals.ValorIssRetido;

                if (origVals.ValorPisSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.ValorPis;
                }
                if (origVals.ValorCofinsSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.ValorCofins;
                }
                if (origVals.ValorInssSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.ValorInss;
                }
                if (origVals.ValorIrSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.ValorIr;
                }
                if (origVals.ValorCsllSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.ValorCsll;
                }
                if (origVals.OutrasRetencoesSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.OutrasRetencoes;
                }
                if (origVals.DescontoIncondicionadoSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.DescontoIncondicionado;
                }
                if (origVals.DescontoCondicionadoSpecified)
                {
                    destVals.ValorLiquidoNfse -= origVals.DescontoCondicionado;
                }

                // Both discount elements are always sent: the host amount when specified,
                // otherwise 0.00 marked as specified.
                if (origVals.DescontoCondicionadoSpecified)
                {
                    destVals.DescontoCondicionado          = origVals.DescontoCondicionado;
                    destVals.DescontoCondicionadoSpecified = origVals.DescontoCondicionadoSpecified;
                }
                else
                {
                    destVals.DescontoCondicionadoSpecified = true;
                    destVals.DescontoCondicionado          = 0.00M;
                }

                if (origVals.DescontoIncondicionadoSpecified)
                {
                    destVals.DescontoIncondicionado          = origVals.DescontoIncondicionado;
                    destVals.DescontoIncondicionadoSpecified = origVals.DescontoIncondicionadoSpecified;
                }
                else
                {
                    destVals.DescontoIncondicionadoSpecified = true;
                    destVals.DescontoIncondicionado          = 0.00M;
                }

                // Service codes and the CNAE with its Specified flag are copied directly.
                destServico.ItemListaServico   = origServico.ItemListaServico;
                destServico.CodigoCnaeSpecified= origServico.CodigoCnaeSpecified;
                destServico.CodigoCnae         = origServico.CodigoCnae;
                destServico.CodigoTributacaoMunicipio = origServico.CodigoTributacaoMunicipio;
                // The description is cut to 100 characters; null passes through as null.
                if (origServico.Discriminacao != null && origServico.Discriminacao.Length > 100)
                    destServico.Discriminacao  = origServico.Discriminacao.Substring(0, 100);
                else
                    destServico.Discriminacao  = origServico.Discriminacao;


                destServico.CodigoMunicipio    = origServico.CodigoMunicipio;

                // Without service complements no ItensServico array is built for this RPS.
                if (envio.ComplementoServicos != null)
                {
                    int tamanho = 0;
                    int indiceauxInicio = 0;

                    for (int j = 0; j < envio.ComplementoServicos.Length; j++)
                    {
                        // Items are matched to the RPS by number only, not series, and the count
                        // sizes the array exactly.
                        if (envio.ComplementoServicos[j].IdentificacaoRps.Numero == envio.ComplementoRps[i].IdentificacaoRps.Numero)
                        {
                            tamanho = tamanho + 1;
                        }
                    }
                    // A count of zero gives an empty array rather than null.
                    destServico.ItensServico = new nfse_simpliss.tcItemServico[tamanho];

                    for (int j = 0; j < envio.ComplementoServicos.Length; j++)
                    {
                        if (envio.ComplementoServicos[j].IdentificacaoRps.Numero == envio.ComplementoRps[i].IdentificacaoRps.Numero)
                        {
                            // Quantity and unit value start from the complement and may be
                            // replaced by the check below.
                            decimal quant = envio.ComplementoServicos[j].Quantidade;
                            decimal valor = envio.ComplementoServicos[j].ValorUnitario;

                            destServico.ItensServico[indiceauxInicio] = new nfse_simpliss.tcItemServico();

                            // Item descriptions follow the same 100-character cut as the service
                            // description.
                            if (envio.ComplementoServicos[j].Servico.Discriminacao != null && envio.ComplementoServicos[j].Servico.Discriminacao.Length > 100)
                                destServico.ItensServico[indiceauxInicio].Descricao = envio.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 100);
                            else
                                destServico.ItensServico[indiceauxInicio].Descricao = envio.ComplementoServicos[j].Servico.Discriminacao;

                            // With the flag "sim", an item whose quantity times unit value differs
                            // from its ValorServicos is sent as quantity 1 at the full value.
                            // Example: 3 × 33.33 = 99.99 against 100 becomes 1 × 100.
                            if (par == "sim")
                            {
                                if (quant * valor != envio.ComplementoServicos[j].Servico.Valores.ValorServicos)
                                {
                                    quant = 1;
                                    valor = envio.ComplementoServicos[j].Servico.Valores.ValorServicos;
                                }
                            }

                            // indiceauxInicio walks the array in the order matching complements
                            // appear.
                            destServico.ItensServico[indiceauxInicio].Quantidade = quant;
                            destServico.ItensServico[indiceauxInicio].ValorUnitario = valor;

                            indiceauxInicio++;
                        }
                    }
                }

                // Prestador
                destInfRps.Prestador                     = new nfse_simpliss.tcIdentificacaoPrestador();
                // Provider CPF/CNPJ Item goes into Cnpj, as for the lot header.
                destInfRps.Prestador.Cnpj                = origInfDecl.Prestador.CpfCnpj.Item;
                destInfRps.Prestador.InscricaoMunicipal  = origInfDecl.Prestador.InscricaoMunicipal;

                // Tomador
                if (origInfDecl.Tomador != null)
                {
                    // A host request without a Tomador sends none.
                    destInfRps.Tomador                   = new nfse_simpliss.tcDadosTomador();
                    nfse_simpliss.tcDadosTomador destTmd = destInfRps.Tomador;

                    if (origInfDecl.Tomador != null)
                    {
                        nfsetipos.tcDadosTomador origTmd = origInfDecl.Tomador;

                        // Identification is built only when the host has one; its CPF/CNPJ block
                        // is copied only when present.
                        if (origTmd.IdentificacaoTomador != null)
                        {
                            destTmd.IdentificacaoTomador = new nfse_simpliss.tcIdentificacaoTomador();

                            if (origTmd.IdentificacaoTomador.CpfCnpj != null)
                            {
                                destTmd.IdentificacaoTomador.CpfCnpj = new nfse_simpliss.tcCpfCnpj();
                                // A host Cpf choice stays Cpf; every other choice is sent as Cnpj.
                                destTmd.IdentificacaoTomador.CpfCnpj.ItemElementName = (origTmd.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.Cpf) ? nfse_simpliss.ItemChoiceType.Cpf : nfse_simpliss.ItemChoiceType.Cnpj;
                                destTmd.IdentificacaoTomador.CpfCnpj.Item            = origTmd.IdentificacaoTomador.CpfCnpj.Item;
                            }
                            destTmd.IdentificacaoTomador.InscricaoMunicipal = origTmd.IdentificacaoTomador.InscricaoMunicipal;

                            // The state registration comes from the complement at the same index
                            // i, not from the host Tomador.
                            if (envio.ComplementoRps[i].InscricaoEstadualTomador != null)
                                destTmd.IdentificacaoTomador.InscricaoEstadual = envio.ComplementoRps[i].InscricaoEstadualTomador;
                        }

                        // The company name is copied even when null.
                        destTmd.RazaoSocial = origTmd.RazaoSocial;

                        if (origTmd.Endereco != null)
                        {
                            // Address fields are copied one to one, with CodigoMunicipio keeping
                            // its Specified flag.
                            destTmd.Endereco = new nfse_simpliss.tcEndereco();
                            destTmd.Endereco.Endereco = origTmd.Endereco.Endereco;
                            destTmd.Endereco.Numero = origTmd.Endereco.Numero;
                            destTmd.Endereco.Complemento = origTmd.Endereco.Complemento;
                            destTmd.Endereco.Bairro = origTmd.Endereco.Bairro;
                            destTmd.Endereco.CodigoMunicipioSpecified = origTmd.Endereco.CodigoMunicipioSpecified;
                            destTmd.Endereco.CodigoMunicipio = origTmd.Endereco.CodigoMunicipio;
                            destTmd.Endereco.Uf = origTmd.Endereco.Uf;
                            // The CEP is always marked as present once an address exists.
                            destTmd.Endereco.CepSpecified = true;
                            // int.Parse needs digits only: "01310100" becomes 1310100 (the leading
                            // zero is lost), while "01310-100" or null throws. ConverteNfse pads
                            // it back to eight digits on the way back.
                            destTmd.Endereco.Cep = int.Parse(origTmd.Endereco.Cep);
                        }

                        if (origTmd.Contato != null)
                        {
                            // Phone and e-mail are copied as they are.
                            destTmd.Contato = new nfse_simpliss.tcContato();
                            destTmd.Contato.Telefone = origTmd.Contato.Telefone;
                            destTmd.Contato.Email = origTmd.Contato.Email;
                        }
                    }
                    else
                    {
                        destTmd.IdentificacaoTomador = new nfse_simpliss.tcIdentificacaoTomador();
                        destTmd.IdentificacaoTomador.CpfCnpj = new nfse_simpliss.tcCpfCnpj();
                        destTmd.IdentificacaoTomador.CpfCnpj.ItemElementName = nfse_simpliss.ItemChoiceType.Cpf;
                        destTmd.IdentificacaoTomador.CpfCnpj.Item = "00000000000";
                    }
                }

                // Intermediario
                destInfRps.IntermediarioServico  = null;
            }
            // The request holds one InfRps per declared RPS and no intermediary.
            return dest;
        }

        /// <summary>
        /// Converts a lot query reply, choosing by the exact runtime type of orig.Item. A message
        /// list yields Situacao 3 with the messages; an NFS-e list yields Situacao 4 with only its
        /// first NFS-e. Any other type returns a reply with no Item.
        /// </summary>
        public nfsetipos.ConsultarLoteRpsResposta ConverteConsultarLoteRpsResposta(nfse_simpliss.ConsultarLoteRpsResposta orig)
        {
            nfsetipos.ConsultarLoteRpsResposta dest = new nfsetipos.ConsultarLoteRpsResposta();

            // Writes the reply item's type name to the log; a null Item throws here.
            nfsecomum.Log.WriteLine(orig.Item.GetType().Name);

            if (orig.Item.GetType() == typeof(nfse_simpliss.ConsultarLoteRpsRespostaListaMensagemRetorno))
            {
                // 3 is set by this converter for every message-list reply; nothing in the reply
                // decides it.
                dest.Situacao = 3;
                dest.Item     = new nfsetipos.ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_simpliss.ConsultarLoteRpsRespostaListaMensagemRetorno)orig.Item, (nfsetipos.ListaMensagemRetorno)dest.Item);
            }
            // A separate if, not else; only one branch can match since the type is compared
            // exactly.
            if (orig.Item.GetType() == typeof(nfse_simpliss.ConsultarLoteRpsRespostaListaNfse))
            {
                dest.Situacao = 4;
                dest.Item = new nfsetipos.ConsultarLoteRpsRespostaListaNfse();
                // The host array always has one entry; an empty source list throws when index 0 is
                // read below.
                nfsetipos.tcCompNfse[] compNfse = new nfsetipos.tcCompNfse[1];
                compNfse[0] = new nfsetipos.tcCompNfse();

                nfse_simpliss.ConsultarLoteRpsRespostaListaNfse orig2 = (nfse_simpliss.ConsultarLoteRpsRespostaListaNfse)orig.Item;
                compNfse[0].Nfse = new nfsetipos.tcNfse();
                // Version text fixed on every converted NFS-e.
                compNfse[0].Nfse.versao = "2.00";
                compNfse[0].Nfse.InfNfse = new nfsetipos.tcInfNfse();

                nfse_simpliss.tcInfNfse nfseOrig = orig2.CompNfse[0].Nfse.InfNfse;
                nfsetipos.tcInfNfse nfseDest = compNfse[0].Nfse.InfNfse;

                // ConverteNfse fills the host InfNfse in place.
                ConverteNfse(nfseOrig, nfseDest);

                ((nfsetipos.ConsultarLoteRpsRespostaListaNfse)dest.Item).CompNfse = compNfse;
            }
                // dest carries Situacao and Item only; nothing else is set.
                return dest;
        }

        /// <summary>
        /// Fills a host InfNfse from a proxy InfNfse, field by field. The three reply converters
        /// call it for one NFS-e each. Most optional host values are marked unspecified; blank
        /// source strings are skipped so the host elements stay empty.
        /// </summary>
        private void ConverteNfse(nfse_simpliss.tcInfNfse nfseOrig, nfsetipos.tcInfNfse nfseDest)
        {
            nfseDest.Id                                                        = nfseOrig.id;
            nfseDest.Numero                                                    = nfseOrig.Numero;
            nfseDest.CodigoVerificacao                                         = nfseOrig.CodigoVerificacao;
            nfseDest.DataEmissao                                               = nfseOrig.DataEmissao;
            // Substitution and extra information are always cleared, whatever the source holds.
            nfseDest.NfseSubstituida                                           = null;
            nfseDest.OutrasInformacoes                                         = null;
            nfseDest.ValoresNfse                                               = new nfsetipos.tcValoresNfse();
            // Base, rate and ISS are left out of ValoresNfse; only the net value is computed.
            nfseDest.ValoresNfse.BaseCalculoSpecified                          = false;
            nfseDest.ValoresNfse.AliquotaSpecified                             = false;
            nfseDest.ValoresNfse.ValorIssSpecified                             = false;
            // Net value is ValorServicos minus specified PIS, COFINS, INSS, IR and CSLL; ISS and
            // discounts are not subtracted. Example: 1000 with PIS 6.50 and COFINS 30 gives
            // 963.50.
            nfseDest.ValoresNfse.ValorLiquidoNfse                              = nfseOrig.Servico.Valores.ValorServicos - ((nfseOrig.Servico.Valores.ValorPisSpecified                      == false) ? 0 : nfseOrig.Servico.Valores.ValorPis) - ((nfseOrig.Servico.Valores.ValorCofinsSpecified == false) ? 0 : nfseOrig.Servico.Valores.ValorCofins) - ((nfseOrig.Servico.Valores.ValorInssSpecified  == false) ? 0 : nfseOrig.Servico.Valores.ValorInss) - ((nfseOrig.Servico.Valores.ValorIrSpecified == false) ? 0 : nfseOrig.Servico.Valores.ValorIr) - ((nfseOrig.Servico.Valores.ValorCsllSpecified == false) ? 0 : nfseOrig.Servico.Valores.ValorCsll);
            nfseDest.ValorCreditoSpecified                                     = false;
            nfseDest.EnderecoPrestadorServico                                  = new nfsetipos.tcEndereco();
            nfseDest.EnderecoPrestadorServico.Endereco                         = nfseOrig.PrestadorServico.Endereco.Endereco;

            // Number and complement of the provider address are copied only when they hold
            // non-blank text.
            if (nfseOrig.PrestadorServico.Endereco.Numero != null && nfseOrig.PrestadorServico.Endereco.Numero.Trim().Length > 0)
                nfseDest.EnderecoPrestadorServico.Numero                       = nfseOrig.PrestadorServico.Endereco.Numero;

            if (nfseOrig.PrestadorServico.Endereco.Complemento != null && nfseOrig.PrestadorServico.Endereco.Complemento.Trim().Length > 0)
                nfseDest.EnderecoPrestadorServico.Complemento                  = nfseOrig.PrestadorServico.Endereco.Complemento;

            nfseDest.EnderecoPrestadorServico.Bairro                           = nfseOrig.PrestadorServico.Endereco.Bairro;
            nfseDest.EnderecoPrestadorServico.CodigoMunicipioSpecified         = nfseOrig.PrestadorServico.Endereco.CodigoMunicipioSpecified;
            nfseDest.EnderecoPrestadorServico.CodigoMunicipio                  = nfseOrig.PrestadorServico.Endereco.CodigoMunicipio;
            nfseDest.EnderecoPrestadorServico.Uf                               = nfseOrig.PrestadorServico.Endereco.Uf;
            nfseDest.EnderecoPrestadorServico.CodigoPaisSpecified              = false;
            // The numeric CEP is padded back to eight digits: 1310100 becomes "01310100", and 0
            // becomes "00000000".
            nfseDest.EnderecoPrestadorServico.Cep                              = nfseOrig.PrestadorServico.Endereco.Cep.ToString().PadLeft(8, '0');
            nfseDest.OrgaoGerador                                              = new nfsetipos.tcIdentificacaoOrgaoGerador();
            nfseDest.OrgaoGerador.CodigoMunicipio                              = nfseOrig.OrgaoGerador.CodigoMunicipio;
            nfseDest.OrgaoGerador.Uf                                           = nfseOrig.OrgaoGerador.Uf;
            nfseDest.DeclaracaoPrestacaoServico                                = new nfsetipos.tcDeclaracaoPrestacaoServico();
            nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico  = new nfsetipos.tcInfDeclaracaoPrestacaoServico();

            nfsetipos.tcInfDeclaracaoPrestacaoServico inf = nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico;

            inf.Rps                                                            = new nfsetipos.tcInfRps();
            inf.Rps.IdentificacaoRps                                           = new nfsetipos.tcIdentificacaoRps();
            // RPS number, series and type come from the NFS-e, and the RPS date from
            // DataEmissaoRps.
            inf.Rps.IdentificacaoRps.Numero                                    = nfseOrig.IdentificacaoRps.Numero;
            inf.Rps.IdentificacaoRps.Serie                                     = nfseOrig.IdentificacaoRps.Serie;
            inf.Rps.IdentificacaoRps.Tipo                                      = nfseOrig.IdentificacaoRps.Tipo;
            inf.Rps.DataEmissao                                                = nfseOrig.DataEmissaoRps;
            // Status is set to 1 regardless of the source.
            inf.Rps.Status                                                     = 1;
            inf.Rps.RpsSubstituido                                             = null;
            inf.Competencia                                                    = nfseOrig.Competencia;
            inf.Servico                                                        = new nfsetipos.tcDadosServico();
            inf.Servico.Valores                                                = new nfsetipos.tcValoresDeclaracaoServico();

            nfse_simpliss.tcDadosServico     servOrig = nfseOrig.Servico;
            nfsetipos.tcDadosServico         servDest = inf.Servico;
            nfse_simpliss.tcValores          valsOrig = servOrig.Valores;
            nfsetipos.tcValoresDeclaracaoServico valsDest = servDest.Valores;

            // Only ValorServicos carries over in the declaration values; every optional amount
            // below is marked unspecified.
            valsDest.ValorServicos                                             = valsOrig.ValorServicos;
            valsDest.ValorDeducoesSpecified                                    = false;
            valsDest.ValorPisSpecified                                         = false;
            valsDest.ValorCofinsSpecified                                      = false;
            valsDest.ValorInssSpecified                                        = false;
            valsDest.ValorIrSpecified                                          = false;
            valsDest.ValorCsllSpecified                                        = false;
            valsDest.OutrasRetencoesSpecified                                  = false;
            valsDest.ValorIssSpecified                                         = false;
            valsDest.AliquotaSpecified                                         = false;
            valsDest.DescontoIncondicionadoSpecified                           = false;
            valsDest.DescontoCondicionadoSpecified                             = false;
            // The proxy keeps IssRetido in Valores; the host keeps it on the service.
            servDest.IssRetido                                                 = servOrig.Valores.IssRetido;
            servDest.ResponsavelRetencaoSpecified                              = false;
            servDest.ItemListaServico                                          = servOrig.ItemListaServico;
            servDest.CodigoCnaeSpecified                                       = servOrig.CodigoCnaeSpecified;
            servDest.CodigoCnae                                                = servOrig.CodigoCnae;
            servDest.CodigoTributacaoMunicipio                                 = servOrig.CodigoTributacaoMunicipio;

            // Descriptions longer than 100 characters are cut, as on the request side.
            if (servOrig.Discriminacao != null && servOrig.Discriminacao.Length > 100)
                servDest.Discriminacao                                         = servOrig.Discriminacao.Substring(0, 100);
            else
                servDest.Discriminacao                                         = servOrig.Discriminacao;


            servDest.CodigoMunicipio                                           = servOrig.CodigoMunicipio;
            // CodigoPais is always this fixed code, while the address country flags are cleared.
            servDest.CodigoPais                                                = "1058";

            // Reverse of the request mapping: 1 and 2 give 1, 3 gives 3, 4 gives 5, 5 gives 6, 6
            // gives 7. So a request sent with 4 reads back as 1, and 2 reads back as 3.
            switch (nfseOrig.NaturezaOperacao)
            {
                case 1:
                case 2:
                    servDest.ExigibilidadeISS                                  = 1;
                    break;
                case 3:
                    servDest.ExigibilidadeISS                                  = 3;
                    break;
                case 4:
                    servDest.ExigibilidadeISS                                  = 5;
                    break;
                case 5:
                    servDest.ExigibilidadeISS                                  = 6;
                    break;
                case 6:
                    servDest.ExigibilidadeISS                                  = 7;
                    break;
            }
            servDest.MunicipioIncidenciaSpecified                              = false;
            servDest.NumeroProcesso                                            = null;
            inf.Prestador                                                      = new nfsetipos.tcIdentificacaoPrestador();
            inf.Prestador.CpfCnpj                                              = new nfsetipos.tcCpfCnpj();
            // Provider CPF/CNPJ is always marked as Cnpj, matching the proxy's Cnpj field.
            inf.Prestador.CpfCnpj.ItemElementName                              = nfsetipos.ItemChoiceType.Cnpj;
            inf.Prestador.CpfCnpj.Item                                         = nfseOrig.PrestadorServico.IdentificacaoPrestador.Cnpj;
            inf.Prestador.InscricaoMunicipal                                   = nfseOrig.PrestadorServico.IdentificacaoPrestador.InscricaoMunicipal;

            // Tomador is built only when the NFS-e has one; each part is checked on its own.
            if (nfseOrig.TomadorServico != null)
            {
                inf.Tomador                                                    = new nfsetipos.tcDadosTomador();

                if (nfseOrig.TomadorServico.IdentificacaoTomador != null)
                {
                    inf.Tomador.IdentificacaoTomador                           = new nfsetipos.tcIdentificacaoTomador();
                    inf.Tomador.IdentificacaoTomador.CpfCnpj                   = new nfsetipos.tcCpfCnpj();
                    // The Cpf choice is kept and any other choice maps to Cnpj; the CpfCnpj block
                    // itself is read without a null check.
                    inf.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName   = (nfseOrig.TomadorServico.IdentificacaoTomador.CpfCnpj.ItemElementName == nfse_simpliss.ItemChoiceType.Cpf) ? nfsetipos.ItemChoiceType.Cpf : nfsetipos.ItemChoiceType.Cnpj;
                    inf.Tomador.IdentificacaoTomador.CpfCnpj.Item              = nfseOrig.TomadorServico.IdentificacaoTomador.CpfCnpj.Item;

                    // Municipal registration is copied only when non-blank.
                    if (nfseOrig.TomadorServico.IdentificacaoTomador.InscricaoMunicipal!=null
                        && nfseOrig.TomadorServico.IdentificacaoTomador.InscricaoMunicipal.Trim().Length>0)
                        inf.Tomador.IdentificacaoTomador.InscricaoMunicipal    = nfseOrig.TomadorServico.IdentificacaoTomador.InscricaoMunicipal;
                }
                //Razão social do Tomador do serviço
                if (nfseOrig.TomadorServico.RazaoSocial != null
                 && nfseOrig.TomadorServico.RazaoSocial.Trim().Length > 0)
                    inf.Tomador.RazaoSocial                                    = nfseOrig.TomadorServico.RazaoSocial;

                // Each address field is copied only when non-blank, so an all-blank address
                // produces an empty Endereco.
                if (nfseOrig.TomadorServico.Endereco != null)
                {
                    inf.Tomador.Endereco                                       = new nfsetipos.tcEndereco();
                    
                    if (nfseOrig.TomadorServico.Endereco.Endereco != null 
                     && nfseOrig.TomadorServico.Endereco.Endereco.Trim().Length > 0)
                        inf.Tomador.Endereco.Endereco                          = nfseOrig.TomadorServico.Endereco.Endereco;

                    if (nfseOrig.TomadorServico.Endereco.Numero != null 
                     && nfseOrig.TomadorServico.Endereco.Numero.Trim().Length > 0) 
                        inf.Tomador.Endereco.Numero                            = nfseOrig.TomadorServico.Endereco.Numero;

                    if (nfseOrig.TomadorServico.Endereco.Complemento != null 
                     && nfseOrig.TomadorServico.Endereco.Complemento.Trim().Length > 0)
                        inf.Tomador.Endereco.Complemento                       = nfseOrig.TomadorServico.Endereco.Complemento;

                    if (nfseOrig.TomadorServico.Endereco.Bairro != null 
                     && nfseOrig.TomadorServico.Endereco.Bairro.Trim().Length > 0)
                        inf.Tomador.Endereco.Bairro                            = nfseOrig.TomadorServico.Endereco.Bairro;

                    inf.Tomador.Endereco.CodigoMunicipioSpecified              = nfseOrig.TomadorServico.Endereco.CodigoMunicipioSpecified;
                    inf.Tomador.Endereco.CodigoMunicipio                       = nfseOrig.TomadorServico.Endereco.CodigoMunicipio;

                    if (nfseOrig.TomadorServico.Endereco.Uf != null 
                     && nfseOrig.TomadorServico.Endereco.Uf.Trim().Length > 0)        
                        inf.Tomador.Endereco.Uf                                = nfseOrig.TomadorServico.Endereco.Uf;

                    inf.Tomador.Endereco.CodigoPaisSpecified                   = false;    // fixo Brasil

                    // A zero CEP is left out; otherwise it is padded to eight digits as for the
                    // provider.
                    if (nfseOrig.TomadorServico.Endereco.Cep > 0)
                        inf.Tomador.Endereco.Cep                               = nfseOrig.TomadorServico.Endereco.Cep.ToString().PadLeft(8, '0');
                }

                // Contact fields follow the same non-blank rule.
                if (nfseOrig.TomadorServico.Contato != null)
                {
                    inf.Tomador.Contato                                        = new nfsetipos.tcContato();
                    
                    if (nfseOrig.TomadorServico.Contato.Email!=null
                        && nfseOrig.TomadorServico.Contato.Email.Trim().Length>0)
                        inf.Tomador.Contato.Email = nfseOrig.TomadorServico.Contato.Email;

                    if (nfseOrig.TomadorServico.Contato.Telefone != null
                        && nfseOrig.TomadorServico.Contato.Telefone.Trim().Length > 0)
                        inf.Tomador.Contato.Telefone = nfseOrig.TomadorServico.Contato.Telefone;
                }
            }
            // intermediarioServico conforme o padrão da solução
            if (nfseOrig.IntermediarioServico != null)
            {
                // The intermediary is copied with its CPF/CNPJ choice mapped, its registration
                // only when non-blank, and the company name as is.
                inf.Intermediario = new nfsetipos.tcDadosIntermediario();
                inf.Intermediario.IdentificacaoIntermediario = new nfsetipos.tcIdentificacaoIntermediario();
                inf.Intermediario.IdentificacaoIntermediario.CpfCnpj = new nfsetipos.tcCpfCnpj();
                inf.Intermediario.IdentificacaoIntermediario.CpfCnpj.ItemElementName = (nfseOrig.IntermediarioServico.CpfCnpj.ItemElementName == nfse_simpliss.ItemChoiceType.Cpf) ? nfsetipos.ItemChoiceType.Cpf : nfsetipos.ItemChoiceType.Cnpj;
                inf.Intermediario.IdentificacaoIntermediario.CpfCnpj.Item = nfseOrig.IntermediarioServico.CpfCnpj.Item;
                if (nfseOrig.IntermediarioServico.InscricaoMunicipal!=null
                    && nfseOrig.IntermediarioServico.InscricaoMunicipal.Trim().Length>0)
                    inf.Intermediario.IdentificacaoIntermediario.InscricaoMunicipal = nfseOrig.IntermediarioServico.InscricaoMunicipal;

                inf.Intermediario.RazaoSocial = nfseOrig.IntermediarioServico.RazaoSocial;
            }

            // Construction data and special regime are never carried back.
            inf.ConstrucaoCivil                                                = null;
            inf.RegimeEspecialTributacaoSpecified                              = false;
            // The proxy's IncentivadorCultural fills the host IncentivoFiscal, mirroring the
            // request mapping.
            inf.OptanteSimplesNacional                                         = nfseOrig.OptanteSimplesNacional;
            inf.IncentivoFiscal                                                = nfseOrig.IncentivadorCultural;
        }

        /// <summary>
        /// Copies code, message and correction of each send-reply message into a new host array. An
        /// empty source array returns early and leaves dest.MensagemRetorno unset; the array itself
        /// is read without a null check.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_simpliss.EnviarLoteRpsRespostaListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            // copia tcMensagemRetorno[]
            if (orig.MensagemRetorno.Length == 0) return;

            // The host array has exactly the same length and order as the source.
            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
            {
                dest.MensagemRetorno[i] = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }    
        /// <summary>
        /// Same copy for lot query messages, used by ConverteConsultarLoteRpsResposta; an empty
        /// list leaves dest without messages.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_simpliss.ConsultarLoteRpsRespostaListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            // copia tcMensagemRetorno[]
            if (orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
            {
                dest.MensagemRetorno[i]          = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo   = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }
        /// <summary>
        /// Same copy for cancellation messages, used by ConverteCancelarNfseResposta.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_simpliss.CancelarNfseRespostaListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            // copia tcMensagemRetorno[]
            if (orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
            {
                dest.MensagemRetorno[i]          = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo   = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }

        /// <summary>
        /// Same copy for NFS-e query messages, used by ConverteConsultarNfseResposta.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_simpliss.ConsultarNfseRespostaListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            // copia tcMensagemRetorno[]
            if (orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
            {
                dest.MensagemRetorno[i]          = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo   = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }
        /// <summary>
        /// Same copy for RPS query messages, used by ConverteConsultarNfseRpsResposta.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_simpliss.ConsultarNfseRpsRespostaListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            // copia tcMensagemRetorno[]
            if (orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
            {
                dest.MensagemRetorno[i]          = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo   = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }

        // Enviar Lote RPS
        private nfsetipos.EnviarLoteRpsResposta ConverteEnviarLoteRpsResposta(nfse_simpliss.EnviarLoteRpsResposta orig)
        {
            // Converts a send reply held as two parallel arrays, values in Items and element names
            // in ItemsElementName, so both host arrays take the source length.
            nfsetipos.EnviarLoteRpsResposta dest = new nfsetipos.EnviarLoteRpsResposta();

            // Both arrays must stay the same length, since index i links each value to its element
            // name.
            dest.Items         = new object[orig.Items.Length];
            dest.ItemsElementName = new nfsetipos.ItemsChoiceType3[orig.Items.Length];

            // Each slot is mapped by its element name. A name outside the four handled leaves that
            // Items slot null.
            for (int i = 0; i < orig.Items.Length; ++i)
            {
                if (orig.ItemsElementName[i] == nfse_simpliss.ItemsChoiceType3.NumeroLote)
                {
                    dest.ItemsElementName[i] = nfsetipos.ItemsChoiceType3.NumeroLote;
                    // NumeroLote, DataRecebimento and Protocolo values pass through unchanged;
                    // Protocolo is what the synchronous send later finds in the text.
                    dest.Items[i] = orig.Items[i];
                }
                else if (orig.ItemsElementName[i] == nfse_simpliss.ItemsChoiceType3.DataRecebimento)
                {
                    dest.ItemsElementName[i] = nfsetipos.ItemsChoiceType3.DataRecebimento;
                    dest.Items[i] = orig.Items[i];
                }
                else if (orig.ItemsElementName[i] == nfse_simpliss.ItemsChoiceType3.Protocolo)
                {
                    dest.ItemsElementName[i] = nfsetipos.ItemsChoiceType3.Protocolo;
                    dest.Items[i] = orig.Items[i];
                }
                else if (orig.ItemsElementName[i] == nfse_simpliss.ItemsChoiceType3.ListaMensagemRetorno)
                {
                    dest.ItemsElementName[i]  = nfsetipos.ItemsChoiceType3.ListaMensagemRetorno;
                    dest.Items[i]             = new nfsetipos.ListaMensagemRetorno();
                    // A message list is rebuilt in host types through the matching overload.
                    ConverteListaMensagemRetorno((nfse_simpliss.EnviarLoteRpsRespostaListaMensagemRetorno)orig.Items[i], (nfsetipos.ListaMensagemRetorno)dest.Items[i]);
                }

            }

            // The result holds the same number of slots as the proxy reply.
            return dest;
        }

        // Consultar Lote RPS
        public nfse_simpliss.ConsultarLoteRpsEnvio ConverteConsultarLoteRpsEnvio(nfsetipos.ConsultarLoteRpsEnvio orig)
        {
            // Lot query request: provider CPF/CNPJ Item goes into Cnpj, plus the municipal
            // registration and the protocol.
            nfse_simpliss.ConsultarLoteRpsEnvio dest = new nfse_simpliss.ConsultarLoteRpsEnvio();

            dest.Prestador                           = new nfse_simpliss.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj                      = orig.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal        = orig.Prestador.InscricaoMunicipal;
            dest.Protocolo                           = orig.Protocolo;

            return dest;
        }

        // Cancelar NFS-e
        public nfse_simpliss.CancelarNfseEnvio ConverteCancelarNfseEnvio(nfsetipos.CancelarNfseEnvio orig)
        {
            // Cancellation request with the request id, NFS-e identification and cancellation
            // code.
            nfse_simpliss.CancelarNfseEnvio dest = new nfse_simpliss.CancelarNfseEnvio();

            dest.Pedido                                    = new nfse_simpliss.tcPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento              = new nfse_simpliss.tcInfPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento.id           = orig.Pedido.InfPedidoCancelamento.Id;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new nfse_simpliss.tcIdentificacaoNfse();
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal;
            // A number longer than 11 characters after trimming loses its first four characters
            // and its leading zeros. Example: "123400000057" becomes "00000057" and then "57".
            // Shorter numbers pass unchanged; a non-numeric remainder throws FormatException.
            string nota = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
            if (nota.Trim().Length > 11)
                nota = long.Parse(nota.Substring(4)).ToString();
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = nota;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio;
            // The numeric host code is sent as its decimal text.
            dest.Pedido.InfPedidoCancelamento.CodigoCancelamento           = orig.Pedido.InfPedidoCancelamento.CodigoCancelamento.ToString();

            return dest;
        }
        public nfsetipos.CancelarNfseResposta ConverteCancelarNfseResposta(nfse_simpliss.CancelarNfseResposta orig)
        {
            // Converts a cancellation reply by the exact runtime type of Item: either a message
            // list or a confirmation. Any other type leaves Item unset.
            nfsetipos.CancelarNfseResposta dest = new nfsetipos.CancelarNfseResposta();

            if (orig.Item.GetType() == typeof(nfse_simpliss.CancelarNfseRespostaListaMensagemRetorno))
            {
                dest.Item = new nfsetipos.ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_simpliss.CancelarNfseRespostaListaMensagemRetorno)orig.Item, (nfsetipos.ListaMensagemRetorno)dest.Item);
            }
            // A confirmation becomes a one-entry NfseCancelamento array inside RetCancelamento.
            if (orig.Item.GetType() == typeof(nfse_simpliss.tcCancelamentoNfse))
            {
                nfsetipos.RetCancelamento ret = new nfsetipos.RetCancelamento();
                ret.NfseCancelamento = new nfsetipos.tcCancelamentoNfse[1];
                ret.NfseCancelamento[0] = new nfsetipos.tcCancelamentoNfse();
                // The version text is fixed, as for converted NFS-e.
                ret.NfseCancelamento[0].versao = "2.00";
                nfsetipos.tcConfirmacaoCancelamento dest2 = new nfsetipos.tcConfirmacaoCancelamento();

                nfse_simpliss.tcConfirmacaoCancelamento orig2 = ((nfse_simpliss.tcCancelamentoNfse)orig.Item).Confirmacao;
                dest2.Pedido = new nfsetipos.tcPedidoCancelamento();
                dest2.Pedido.InfPedidoCancelamento = new nfsetipos.tcInfPedidoCancelamento();
                dest2.Pedido.InfPedidoCancelamento.Id = orig2.Pedido.InfPedidoCancelamento.id;
                // The code text is parsed as int and narrowed to sbyte; non-numeric text throws
                // FormatException.
                dest2.Pedido.InfPedidoCancelamento.CodigoCancelamento = (sbyte)int.Parse(orig2.Pedido.InfPedidoCancelamento.CodigoCancelamento);
                dest2.Pedido.InfPedidoCancelamento.CodigoCancelamentoSpecified = true;
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new nfsetipos.tcIdentificacaoNfse();
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj = new nfsetipos.tcCpfCnpj();
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.ItemElementName = nfsetipos.ItemChoiceType.Cnpj;
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item = orig2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj;
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = orig2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal;
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = orig2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio;
                dest2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = orig2.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
                // The cancellation timestamp is copied as is into DataHora.
                dest2.DataHora = orig2.DataHoraCancelamento;

                ret.NfseCancelamento[0].Confirmacao = dest2;
                dest.Item = ret;
            }

            // dest carries only Item.
            return dest;
        }

        // Consultar NFS-e
        public nfse_simpliss.ConsultarNfseEnvio ConverteConsultarNfseEnvio(nfsetipos.ConsultarNfseFaixaEnvio orig)
        {
            // NFS-e query request built from a range request: provider CPF/CNPJ into Cnpj, plus
            // the municipal registration.
            nfse_simpliss.ConsultarNfseEnvio dest = new nfse_simpliss.ConsultarNfseEnvio();

            dest.Prestador                           = new nfse_simpliss.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj                      = orig.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal        = orig.Prestador.InscricaoMunicipal;
            // Only the range's initial number is sent, reduced by the same 11-character rule as in
            // cancellation.
            string nota = orig.Faixa.NumeroNfseInicial;
            if (nota.Trim().Length > 11)
                nota = long.Parse(nota.Substring(4)).ToString();
            dest.NumeroNfse = nota;

            return dest;
        }

        public nfsetipos.ConsultarNfseFaixaResposta ConverteConsultarNfseResposta(nfse_simpliss.ConsultarNfseResposta orig)
        {
            // Converts the NFS-e query reply by the exact runtime type of Item.
            nfsetipos.ConsultarNfseFaixaResposta dest = new nfsetipos.ConsultarNfseFaixaResposta();

            // A null Item skips both type checks and produces the "Erro" message instead.
            if (orig.Item != null)
            {
                if (orig.Item.GetType() == typeof(nfse_simpliss.ConsultarNfseRespostaListaMensagemRetorno))
                {
                    dest.Item = new nfsetipos.ListaMensagemRetorno();
                    ConverteListaMensagemRetorno((nfse_simpliss.ConsultarNfseRespostaListaMensagemRetorno)orig.Item, (nfsetipos.ListaMensagemRetorno)dest.Item);
                }
                if (orig.Item.GetType() == typeof(nfse_simpliss.ConsultarNfseRespostaListaNfse))
                {
                    dest.Item = new nfsetipos.ConsultarNfseFaixaRespostaListaNfse();
                    // One CompNfse is built from the first NFS-e of the list; any further ones are
                    // ignored.
                    nfsetipos.tcCompNfse[] compNfse = new nfsetipos.tcCompNfse[1];
                    compNfse[0] = new nfsetipos.tcCompNfse();

                    nfse_simpliss.ConsultarNfseRespostaListaNfse orig2 = (nfse_simpliss.ConsultarNfseRespostaListaNfse)orig.Item;
                    compNfse[0].Nfse = new nfsetipos.tcNfse();
                    compNfse[0].Nfse.versao = "2.00";
                    compNfse[0].Nfse.InfNfse = new nfsetipos.tcInfNfse();

                    nfse_simpliss.tcInfNfse nfseOrig = orig2.CompNfse[0].Nfse.InfNfse;
                    nfsetipos.tcInfNfse nfseDest = compNfse[0].Nfse.InfNfse;

                    ConverteNfse(nfseOrig, nfseDest);

                    ((nfsetipos.ConsultarNfseFaixaRespostaListaNfse)dest.Item).CompNfse = compNfse;
                }
            }
            else
            {
                // Host reply with a single E99 message whose Mensagem is "Erro" and whose Correcao
                // stays unset.
                dest.Item = new nfsetipos.ListaMensagemRetorno();
                ((nfsetipos.ListaMensagemRetorno)dest.Item).MensagemRetorno = new nfsetipos.tcMensagemRetorno[1];
                ((nfsetipos.ListaMensagemRetorno)dest.Item).MensagemRetorno[0] = new nfsetipos.tcMensagemRetorno();
                ((nfsetipos.ListaMensagemRetorno)dest.Item).MensagemRetorno[0].Codigo = "E99";
                ((nfsetipos.ListaMensagemRetorno)dest.Item).MensagemRetorno[0].Mensagem = "Erro";
            }
            return dest;
        }

        // Consultar NFS-e por RPS
        public nfse_simpliss.ConsultarNfseRpsEnvio ConverteConsultarNfseRpsEnvio(nfsetipos.ConsultarNfseRpsEnvio orig)
        {
            // RPS query request: provider identification plus RPS number, series and type copied
            // one to one.
            nfse_simpliss.ConsultarNfseRpsEnvio dest = new nfse_simpliss.ConsultarNfseRpsEnvio();

            dest.Prestador                           = new nfse_simpliss.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj                      = orig.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal        = orig.Prestador.InscricaoMunicipal;

            dest.IdentificacaoRps                    = new nfse_simpliss.tcIdentificacaoRps();
            dest.IdentificacaoRps.Numero             = orig.IdentificacaoRps.Numero;
            dest.IdentificacaoRps.Serie              = orig.IdentificacaoRps.Serie;
            dest.IdentificacaoRps.Tipo               = orig.IdentificacaoRps.Tipo;

            return dest;
        }

        public nfsetipos.ConsultarNfseRpsResposta ConverteConsultarNfseRpsResposta(nfse_simpliss.ConsultarNfseRpsResposta orig)
        {
            // Converts the RPS query reply: a message list or a single CompNfse, chosen by exact
            // runtime type.
            nfsetipos.ConsultarNfseRpsResposta dest = new nfsetipos.ConsultarNfseRpsResposta();

            // Item is read without a null check, so a reply with no item throws here.
            if (orig.Item.GetType() == typeof(nfse_simpliss.ConsultarNfseRpsRespostaListaMensagemRetorno))
            {
                dest.Item = new nfsetipos.ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_simpliss.ConsultarNfseRpsRespostaListaMensagemRetorno)orig.Item, (nfsetipos.ListaMensagemRetorno)dest.Item);
            }
            // A single CompNfse is converted through ConverteNfse with the fixed version text.
            if (orig.Item.GetType() == typeof(nfse_simpliss.tcCompNfse))
            {
                nfsetipos.tcCompNfse dest2 = new nfsetipos.tcCompNfse();
                dest2.Nfse = new nfsetipos.tcNfse();
                dest2.Nfse.versao = "2.00";
                dest2.Nfse.InfNfse = new nfsetipos.tcInfNfse();

                nfse_simpliss.tcInfNfse nfseOrig = ((nfse_simpliss.tcCompNfse)orig.Item).Nfse.InfNfse;
                nfsetipos.tcInfNfse nfseDest = dest2.Nfse.InfNfse;

                ConverteNfse(nfseOrig, nfseDest);

                // Item is the converted CompNfse itself, not a list.
                dest.Item = dest2;
            }
            // Any other item type leaves dest.Item unset.
            return dest;
        }



        #endregion Conversões de tipos
        /// <summary>
        /// Derives a status text for a status reply that carried no items. It returns "3" when any
        /// Codigo element or any Mensagem element equals one of the fixed values tested below, and
        /// "2" otherwise. ConsultarSituacaoLoteRps writes the result into the rebuilt root as
        /// Situacao.
        /// </summary>
        private string verificarSituacao(string resposta)
        {
            // "2" is the result when none of the fixed values is found.
            string situacao = "2";
            XmlDocument doc = new System.Xml.XmlDocument();
            XmlNodeList semCodigo = null;
            XmlNodeList semMensagem = null;

            // The raw reply text is parsed; text that is not well-formed XML throws XmlException
            // and stops the status query.
            doc.LoadXml(resposta);
            // The "*" namespace matches Codigo and Mensagem elements in any namespace, so
            // namespace prefixes in the reply do not matter.
            semCodigo = doc.GetElementsByTagName("Codigo", "*");
            semMensagem = doc.GetElementsByTagName("Mensagem", "*");

            if (semCodigo != null || semMensagem != null)
            {
                // Four scans, two over codes and two over messages; each stops at its first match,
                // and any match sets "3". The order does not change the result.
                for (int i = 0; i < semCodigo.Count; i++)
                {
                    // A code comparison is exact and case-sensitive against the element's full
                    // inner text.
                    if (semCodigo[i].InnerText.Equals("E1000"))
                    {
                        situacao = "3";
                        break;
                    }
                }

                for (int i = 0; i < semMensagem.Count; i++)
                {
                    // Messages are compared by their full inner text, so extra text around the
                    // value does not match.
                    if (semMensagem[i].InnerText.Equals("3931"))
                    {
                        situacao = "3";
                        break;
                    }
                }

                for (int i = 0; i < semCodigo.Count; i++)
                {
                    if (semCodigo[i].InnerText.Equals("A2"))
                    {
                        situacao = "3";
                        break;
                    }
                }

                for (int i = 0; i < semMensagem.Count; i++)
                {
                    if (semMensagem[i].InnerText.Equals("2860"))
                    {
                        situacao = "3";
                        break;
                    }
                }
            }

            // Only "2" or "3" can come back from here.
            return situacao;
        }

        #region Timeout Webservice

        /// <summary>
        /// Returns the proxy timeout in milliseconds. A positive "Timeout" setting for the CNPJ, in
        /// seconds, wins; otherwise timeOutProxy comes back unchanged.
        /// </summary>
        int BuscaComplementoTimeout(string cnpj, int timeOutProxy)
        {
            int timeOut = 0;
            // A failed parse leaves timeOut at 0, so empty, non-numeric or zero settings keep the
            // proxy default; the return value of TryParse is not needed for that.
            int.TryParse(Funcoes.FunGenericas.BuscaComplementosConfigurador(cnpj, "Timeout").Trim(), out timeOut);

            if (timeOut > 0)
            {
                // Example: a setting of "30" becomes 30000 milliseconds and the change is logged.
                timeOut = timeOut * 1000; //Converte segundos para milisegundo
                Log.WriteLine("Timeout alterado de " + timeOutProxy + " para: " + timeOut);
                return timeOut;
            }
            // A negative setting also falls through to here and keeps the proxy's own timeout.
            return timeOutProxy;
        }

        #endregion Timeout Webservice
    }
}
