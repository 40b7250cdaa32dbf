/*
 * Runs each plug-in operation end to end: a sample request is deserialized, sometimes edited, and
 * sent over HTTP to the local service. The answer string is then parsed and checked by element
 * names. Most tests first send the EnviarLoteRps sample, so the service holds a lot whose NFS-e
 * numbers 1 and 2 later queries and cancellations refer to. servico.UltimaRequisicao lets a test
 * check what the plug-in actually put on the wire, such as its signatures.
 */
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace tests
{
    /// <summary>One test per operation of the plug-in, against the stand-in service.</summary>
    public class OperacoesTests : ComServico
    {
        [Fact]
        public void EnviarLoteRps_assinado_da_protocolo()
        {
            XElement resposta = Xml(EnviarLote(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps")));

            Assert.Equal("EnviarLoteRpsResposta", resposta.Name.LocalName);
            // Every test has a fresh service, so this first lot is expected to get protocol 1.
            Assert.Equal("1", Valor(resposta, "Protocolo"));
            XElement envio = Xml(servico.UltimaRequisicao);
            XElement[] assinaturas = Elementos(envio, "Signature");
            // One signature per RPS, then the lot's signature last, each identified by the URI of
            // its first Reference.
            Assert.Equal(new[] { "#rps1", "#rps2", "#lote1" }, assinaturas.Select(a => Elementos(a, "Reference")[0].Attribute("URI").Value));
            Assert.All(assinaturas, a => Assert.NotEmpty(Valor(a, "SignatureValue")));
            Assert.All(assinaturas, a => Assert.NotEmpty(Valor(a, "X509Certificate")));

            // Without a certificate an https send still reaches the connection (here a TLS handshake
            // the plain-http service refuses).
            string semCertificado = null;
            Assert.Throws<WebException>(() => plugin.BeltaroEnviarLoteRps(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"), url.Replace("http:", "https:"), null, ref semCertificado));
        }

        [Fact]
        public void EnviarLoteRpsSincrono_termina_com_as_nfse_do_lote()
        {
            string resposta = null;
            // With 3 as the first numeric argument, the call ends with the lot query's answer
            // rather than the send's.
            plugin.BeltaroEnviarLoteRpsSincrono(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"), url, certificado, 3, 0, ref resposta);

            XElement xml = Xml(resposta);
            Assert.Equal("ConsultarLoteRpsResposta", xml.Name.LocalName);
            // The same situation the lot query test expects; RegrasTests expects 3 for a lot with
            // errors.
            Assert.Equal("4", Valor(xml, "Situacao"));
            // Single() requires exactly one InfNfse in this answer.
            Assert.Equal("1", Valor(Elementos(xml, "InfNfse").Single(), "Numero"));
        }

        [Fact]
        public void ConsultarLoteRps_da_a_nfse_do_lote()
        {
            EnviarLote(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"));

            // "1" is the protocol the EnviarLote above received.
            XElement xml = Xml(ConsultarLote("1"));
            Assert.Equal("4", Valor(xml, "Situacao"));
            XElement nfse = Elementos(xml, "InfNfse").Single();
            Assert.Equal("1", Valor(nfse, "Numero"));
            Assert.Equal("1", Valor(Elementos(nfse, "IdentificacaoRps")[0], "Numero"));
            // The NFS-e carries the first RPS's number and the first tomador's CNPJ from the
            // sample.
            Assert.Equal("44555666000199", Valor(Elementos(nfse, "Tomador")[0], "Cnpj"));
        }

        [Fact]
        public void ConsultarNfseRps_converte_a_nfse_do_rps()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio lote = Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps");
            // Edits the first RPS: ExigibilidadeISS 2 and an IR of 15.00. ValorIrSpecified must be
            // true, or XmlSerializer leaves ValorIr out of the request.
            Rps(lote, 0).Servico.ExigibilidadeISS = 2;
            Rps(lote, 0).Servico.Valores.ValorIrSpecified = true;
            Rps(lote, 0).Servico.Valores.ValorIr = 15m;
            EnviarLote(lote);
            nfsetipos.BeltaroConsultarNfseRpsEnvio envio = Exemplo<nfsetipos.BeltaroConsultarNfseRpsEnvio>("ConsultarNfseRps");
            string resposta = null;
            plugin.BeltaroConsultarNfseRps(envio, url, certificado, ref resposta);

            XElement nfse = Elementos(Xml(resposta), "InfNfse").Single();
            Assert.Equal("1", Valor(nfse, "Numero"));
            // The verification code comes from the service, so only its presence is checked.
            Assert.False(string.IsNullOrEmpty(Valor(nfse, "CodigoVerificacao")));
            // Exigibilidade 2 goes out as natureza 3 and comes back as 3.
            Assert.Equal("3", Valor(nfse, "ExigibilidadeISS"));
            // Less PIS, COFINS and IR only: 1000.00 - 6.50 - 30.00 - 15.00.
            Assert.Equal("948.50", Valor(nfse, "ValorLiquidoNfse"));
            // The tomador's CEP comes back as the sample sent it.
            Assert.Equal("01310100", Valor(Elementos(nfse, "Tomador")[0], "Cep"));
            Assert.Equal("00000000", Valor(Elementos(nfse, "EnderecoPrestadorServico")[0], "Cep"));
        }

        [Fact]
        public void ConsultarNfse_acha_a_nfse_pelo_numero()
        {
            EnviarLote(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"));

            // Number 2 is the lot's second NFS-e, whose tomador is identified by CPF, not CNPJ.
            XElement xml = Xml(ConsultarNfse("2"));
            Assert.Equal("ConsultarNfseFaixaResposta", xml.Name.LocalName);
            // A single ListaNfse holding a single InfNfse: the range starting at 2 returns only
            // that note.
            XElement nfse = Elementos(Elementos(xml, "ListaNfse").Single(), "InfNfse").Single();
            Assert.Equal("2", Valor(nfse, "Numero"));
            Assert.Equal("12345678909", Valor(Elementos(nfse, "Tomador")[0], "Cpf"));
        }

        [Fact]
        public void CancelarNfse_confirma_e_recusa_o_segundo_pedido()
        {
            EnviarLote(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"));

            XElement xml = Xml(CancelarNfse("1"));
            XElement pedido = Elementos(xml, "InfPedidoCancelamento").Single();
            // The confirmation echoes the request's Id and number; CodigoCancelamento 1 comes from
            // the sample.
            Assert.Equal("cancelamento1", pedido.Attribute("Id").Value);
            Assert.Equal("1", Valor(pedido, "Numero"));
            Assert.Equal("1", Valor(pedido, "CodigoCancelamento"));
            Assert.NotNull(Valor(xml, "DataHora"));
            XElement recebido = Xml(servico.UltimaRequisicao);
            // The cancellation request is signed once, by reference to its InfPedidoCancelamento
            // Id.
            Assert.Equal("#cancelamento1", Elementos(recebido, "Reference").Single().Attribute("URI").Value);

            // The service remembers the first cancellation, so the same number a second time gets
            // E07 instead of a confirmation.
            Assert.Equal("E07", Valor(Xml(CancelarNfse("1")), "Codigo"));
        }
    }
}
