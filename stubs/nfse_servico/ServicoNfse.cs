// Stand-in for the remote NFS-e web service that nfse_simpliss.NfseService calls: a SOAP 1.1
// (document/literal, wrapped) server on HttpListener that keeps its lots and NFS-e in memory for as
// long as it runs. It reads and writes the bodies with XmlSerializer and the proxy's own types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using nfse_simpliss;

namespace nfse_servico
{
    public class ServicoNfse
    {
        public const string NAMESPACE = "http://www.sistema.com.br/Sistema.Ws.Nfse";
        private const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>The municipality that this service serves.</summary>
        public const int CodigoMunicipio = 3550308;

        private class Lote
        {
            public string Cnpj, NumeroLote;
            public sbyte Situacao;
            public List<tcMensagemRetorno> Erros = new List<tcMensagemRetorno>();
            public List<tcCompNfse> Notas = new List<tcCompNfse>();
        }

        private class Nota
        {
            public string Cnpj;
            public tcCompNfse Comp;
            public bool Cancelada;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Lote> lotes = new Dictionary<string, Lote>();
        private readonly Dictionary<string, int> ultimoNumero = new Dictionary<string, int>();
        private readonly List<Nota> notas = new List<Nota>();
        private int ultimoProtocolo = 0;

        /// <summary>The last SOAP request received, as text.</summary>
        public string UltimaRequisicao { get; private set; }

        public ServicoNfse(string prefixo)
        {
            listener.Prefixes.Add(prefixo);
        }

        public void Iniciar()
        {
            listener.Start();
            Thread atendimento = new Thread(Atender);
            atendimento.IsBackground = true;
            atendimento.Start();
        }

        public void Parar()
        {
            listener.Close();
        }

        private void Atender()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = listener.GetContext(); }
                catch (Exception) { return; }
                lock (lotes) Responder(contexto);
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
            string resposta;
            try
            {
                string texto = new StreamReader(contexto.Request.InputStream, Encoding.UTF8).ReadToEnd();
                UltimaRequisicao = texto;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(texto);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("s", SOAP);
                XmlElement operacao = (XmlElement)doc.SelectSingleNode("/s:Envelope/s:Body/*", ns);
                XmlElement[] parametros = operacao.ChildNodes.OfType<XmlElement>().ToArray();
                ddDuasStrings credenciais = Ler<ddDuasStrings>(parametros.First(p => p.LocalName == "pParam"));
                XmlElement envio = parametros.First(p => p.LocalName != "pParam");
                object resultado = Executar(operacao.LocalName, envio, credenciais);
                resposta = Envelope(operacao.LocalName, resultado);
                contexto.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                resposta = "<s:Envelope xmlns:s=\"" + SOAP + "\"><s:Body><s:Fault><faultcode>s:Server</faultcode><faultstring>"
                         + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></s:Fault></s:Body></s:Envelope>";
                contexto.Response.StatusCode = 500;
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(resposta);
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        private object Executar(string operacao, XmlElement envio, ddDuasStrings credenciais)
        {
            bool semCredenciais = credenciais == null || string.IsNullOrEmpty(credenciais.P1) || string.IsNullOrEmpty(credenciais.P2);
            tcMensagemRetorno erroCredenciais = Mensagem("E01", "Usuário ou senha não informados.", "Informe o usuário e a senha do prestador.");
            switch (operacao)
            {
                case "RecepcionarLoteRps":
                    if (semCredenciais)
                        return new EnviarLoteRpsResposta { Items = new object[] { Lista<EnviarLoteRpsRespostaListaMensagemRetorno>(erroCredenciais) }, ItemsElementName = new[] { ItemsChoiceType3.ListaMensagemRetorno } };
                    return RecepcionarLoteRps(Ler<EnviarLoteRpsEnvio>(envio));
                case "ConsultarSituacaoLoteRps":
                    if (semCredenciais)
                        return new ConsultarSituacaoLoteRpsResposta { Items = new object[] { Lista<ConsultarSituacaoLoteRpsRespostaListaMensagemRetorno>(erroCredenciais) } };
                    return ConsultarSituacaoLoteRps(Ler<ConsultarSituacaoLoteRpsEnvio>(envio));
                case "ConsultarLoteRps":
                    if (semCredenciais) return new ConsultarLoteRpsResposta { Item = Lista<ConsultarLoteRpsRespostaListaMensagemRetorno>(erroCredenciais) };
                    return ConsultarLoteRps(Ler<ConsultarLoteRpsEnvio>(envio));
                case "ConsultarNfsePorRps":
                    if (semCredenciais) return new ConsultarNfseRpsResposta { Item = Lista<ConsultarNfseRpsRespostaListaMensagemRetorno>(erroCredenciais) };
                    return ConsultarNfsePorRps(Ler<ConsultarNfseRpsEnvio>(envio));
                case "ConsultarNfse":
                    if (semCredenciais) return new ConsultarNfseResposta { Item = Lista<ConsultarNfseRespostaListaMensagemRetorno>(erroCredenciais) };
                    return ConsultarNfse(Ler<ConsultarNfseEnvio>(envio));
                case "CancelarNfse":
                    if (semCredenciais) return new CancelarNfseResposta { Item = Lista<CancelarNfseRespostaListaMensagemRetorno>(erroCredenciais) };
                    return CancelarNfse(Ler<CancelarNfseEnvio>(envio));
                default:
                    throw new InvalidOperationException("Operação desconhecida: " + operacao);
            }
        }

        private EnviarLoteRpsResposta RecepcionarLoteRps(EnviarLoteRpsEnvio envio)
        {
            string protocolo = (++ultimoProtocolo).ToString();
            Lote lote = new Lote { Cnpj = envio.LoteRps.Cnpj, NumeroLote = envio.LoteRps.NumeroLote };
            tcRps[] lista = envio.LoteRps.ListaRps ?? new tcRps[0];

            foreach (tcRps rps in lista)
            {
                tcIdentificacaoRps id = rps.InfRps.IdentificacaoRps;
                if (rps.InfRps.Servico.Valores.ValorServicos <= 0)
                    lote.Erros.Add(Mensagem("E02", "RPS " + id.Numero + ": o valor dos serviços deve ser maior que zero.", "Informe o valor dos serviços."));
                if (BuscaNota(lote.Cnpj, id) != null)
                    lote.Erros.Add(Mensagem("E03", "RPS " + id.Numero + " série " + id.Serie + " tipo " + id.Tipo + " já possui NFS-e.", "Envie um RPS com outra identificação."));
            }

            if (lote.Erros.Count > 0)
            {
                lote.Situacao = 3;
            }
            else
            {
                lote.Situacao = 4;
                foreach (tcRps rps in lista)
                {
                    tcCompNfse comp = Emitir(lote.Cnpj, rps.InfRps);
                    lote.Notas.Add(comp);
                    notas.Add(new Nota { Cnpj = lote.Cnpj, Comp = comp });
                }
            }
            lotes[protocolo] = lote;

            return new EnviarLoteRpsResposta
            {
                Items = new object[] { lote.NumeroLote, DateTime.Now, protocolo },
                ItemsElementName = new[] { ItemsChoiceType3.NumeroLote, ItemsChoiceType3.DataRecebimento, ItemsChoiceType3.Protocolo }
            };
        }

        private tcCompNfse Emitir(string cnpj, tcInfRps rps)
        {
            int numero;
            ultimoNumero.TryGetValue(cnpj, out numero);
            ultimoNumero[cnpj] = ++numero;

            tcInfNfse inf = new tcInfNfse();
            inf.id = "nfse" + cnpj + numero;
            inf.Numero = numero.ToString();
            inf.CodigoVerificacao = CodigoVerificacao(cnpj, inf.Numero);
            inf.DataEmissao = DateTime.Now;
            inf.IdentificacaoRps = rps.IdentificacaoRps;
            inf.DataEmissaoRps = rps.DataEmissao;
            inf.NaturezaOperacao = rps.NaturezaOperacao;
            inf.OptanteSimplesNacional = rps.OptanteSimplesNacional;
            inf.IncentivadorCultural = rps.IncentivadorCultural;
            inf.Competencia = rps.DataEmissao;
            inf.Servico = rps.Servico;
            inf.PrestadorServico = new tcDadosPrestador
            {
                IdentificacaoPrestador = rps.Prestador,
                Endereco = new tcEndereco { CodigoMunicipio = CodigoMunicipio, CodigoMunicipioSpecified = true }
            };
            inf.TomadorServico = rps.Tomador;
            inf.IntermediarioServico = rps.IntermediarioServico;
            inf.OrgaoGerador = new tcIdentificacaoOrgaoGerador { CodigoMunicipio = CodigoMunicipio };
            return new tcCompNfse { Nfse = new tcNfse { InfNfse = inf } };
        }

        private static string CodigoVerificacao(string cnpj, string numero)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(cnpj + ":" + numero));
                return BitConverter.ToString(hash, 0, 4).Replace("-", "");
            }
        }

        private ConsultarSituacaoLoteRpsResposta ConsultarSituacaoLoteRps(ConsultarSituacaoLoteRpsEnvio envio)
        {
            Lote lote = BuscaLote(envio.Prestador, envio.Protocolo);
            if (lote == null)
                return new ConsultarSituacaoLoteRpsResposta { Items = new object[] { Lista<ConsultarSituacaoLoteRpsRespostaListaMensagemRetorno>(ProtocoloNaoEncontrado(envio.Protocolo)) } };
            return new ConsultarSituacaoLoteRpsResposta { Items = new object[] { lote.NumeroLote, lote.Situacao } };
        }

        private ConsultarLoteRpsResposta ConsultarLoteRps(ConsultarLoteRpsEnvio envio)
        {
            Lote lote = BuscaLote(envio.Prestador, envio.Protocolo);
            if (lote == null)
                return new ConsultarLoteRpsResposta { Item = Lista<ConsultarLoteRpsRespostaListaMensagemRetorno>(ProtocoloNaoEncontrado(envio.Protocolo)) };
            if (lote.Situacao == 3)
                return new ConsultarLoteRpsResposta { Item = Lista<ConsultarLoteRpsRespostaListaMensagemRetorno>(lote.Erros.ToArray()) };
            return new ConsultarLoteRpsResposta { Item = new ConsultarLoteRpsRespostaListaNfse { CompNfse = lote.Notas.ToArray() } };
        }

        private ConsultarNfseRpsResposta ConsultarNfsePorRps(ConsultarNfseRpsEnvio envio)
        {
            Nota nota = BuscaNota(envio.Prestador.Cnpj, envio.IdentificacaoRps);
            if (nota == null)
                return new ConsultarNfseRpsResposta { Item = Lista<ConsultarNfseRpsRespostaListaMensagemRetorno>(Mensagem("E05", "Não há NFS-e para o RPS " + envio.IdentificacaoRps.Numero + ".", "Confira a identificação do RPS.")) };
            return new ConsultarNfseRpsResposta { Item = nota.Comp };
        }

        private ConsultarNfseResposta ConsultarNfse(ConsultarNfseEnvio envio)
        {
            Nota nota = BuscaNota(envio.Prestador.Cnpj, envio.NumeroNfse);
            if (nota == null)
                return new ConsultarNfseResposta { Item = Lista<ConsultarNfseRespostaListaMensagemRetorno>(NfseNaoEncontrada(envio.NumeroNfse)) };
            return new ConsultarNfseResposta { Item = new ConsultarNfseRespostaListaNfse { CompNfse = new[] { nota.Comp } } };
        }

        private CancelarNfseResposta CancelarNfse(CancelarNfseEnvio envio)
        {
            tcIdentificacaoNfse id = envio.Pedido.InfPedidoCancelamento.IdentificacaoNfse;
            Nota nota = BuscaNota(id.Cnpj, id.Numero);
            if (nota == null)
                return new CancelarNfseResposta { Item = Lista<CancelarNfseRespostaListaMensagemRetorno>(NfseNaoEncontrada(id.Numero)) };
            if (nota.Cancelada)
                return new CancelarNfseResposta { Item = Lista<CancelarNfseRespostaListaMensagemRetorno>(Mensagem("E07", "A NFS-e " + id.Numero + " já está cancelada.", null)) };
            nota.Cancelada = true;
            return new CancelarNfseResposta
            {
                Item = new tcCancelamentoNfse { Confirmacao = new tcConfirmacaoCancelamento { Pedido = envio.Pedido, DataHoraCancelamento = DateTime.Now } }
            };
        }

        private Lote BuscaLote(tcIdentificacaoPrestador prestador, string protocolo)
        {
            Lote lote;
            if (protocolo != null && lotes.TryGetValue(protocolo, out lote) && lote.Cnpj == prestador.Cnpj) return lote;
            return null;
        }

        private Nota BuscaNota(string cnpj, tcIdentificacaoRps rps)
        {
            return notas.FirstOrDefault(n => n.Cnpj == cnpj && n.Comp.Nfse.InfNfse.IdentificacaoRps.Numero == rps.Numero
                && n.Comp.Nfse.InfNfse.IdentificacaoRps.Serie == rps.Serie && n.Comp.Nfse.InfNfse.IdentificacaoRps.Tipo == rps.Tipo);
        }

        private Nota BuscaNota(string cnpj, string numero)
        {
            return notas.FirstOrDefault(n => n.Cnpj == cnpj && n.Comp.Nfse.InfNfse.Numero == numero);
        }

        private static tcMensagemRetorno ProtocoloNaoEncontrado(string protocolo)
        {
            return Mensagem("E04", "Protocolo " + protocolo + " não encontrado para o prestador.", "Confira o protocolo e o CNPJ do prestador.");
        }

        private static tcMensagemRetorno NfseNaoEncontrada(string numero)
        {
            return Mensagem("E06", "NFS-e " + numero + " não encontrada para o prestador.", "Confira o número da NFS-e.");
        }

        private static tcMensagemRetorno Mensagem(string codigo, string mensagem, string correcao)
        {
            return new tcMensagemRetorno { Codigo = codigo, Mensagem = mensagem, Correcao = correcao };
        }

        /// <summary>Builds the response's own message-list type, all of which hold MensagemRetorno.</summary>
        private static T Lista<T>(params tcMensagemRetorno[] mensagens) where T : new()
        {
            T lista = new T();
            typeof(T).GetField("MensagemRetorno").SetValue(lista, mensagens);
            return lista;
        }

        private static T Ler<T>(XmlElement elemento)
        {
            XmlSerializer x = new XmlSerializer(typeof(T), new XmlRootAttribute(elemento.LocalName) { Namespace = elemento.NamespaceURI });
            return (T)x.Deserialize(new XmlNodeReader(elemento));
        }

        private static string Envelope(string operacao, object resultado)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("s", "Envelope", SOAP);
                w.WriteStartElement("s", "Body", SOAP);
                w.WriteStartElement(operacao + "Response", NAMESPACE);
                new XmlSerializer(resultado.GetType(), new XmlRootAttribute(operacao + "Result") { Namespace = NAMESPACE }).Serialize(w, resultado);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }
    }
}
