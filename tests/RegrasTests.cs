/*
 * Checks how the plug-in turns the host's lot into the service's request, and how it passes on the
 * service's error answers. Conversion tests send an edited EnviarLoteRps sample and inspect the
 * InfRps elements the service received. The configurator test sends the same lot twice, writing
 * complementos.txt in between: the first send shows the default behaviour and the second the
 * configured one. It also reads nfse.log, which the base constructor cleared.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace tests
{
    /// <summary>The rules and error paths that the operations rest on.</summary>
    public class RegrasTests : ComServico
    {
        /// <summary>
        /// Key of each complementos.txt line written below; it matches the sample lot's provider.
        /// </summary>
        private const string Cnpj = "11222333000181";

        [Fact]
        public void Lote_convertido_segue_as_regras_de_valores_e_textos()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio lote = Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps");
            // Exigibilidade 5 and 6 are expected to go out as NaturezaOperacao 4 and 5.
            Rps(lote, 0).Servico.ExigibilidadeISS = 5;
            // Texts longer than the limits checked below: 150 characters against 100, and 300
            // against 255.
            Rps(lote, 0).Servico.Discriminacao = new string('d', 150);
            lote.ComplementoRps[0].Observacao = new string('o', 300);
            Rps(lote, 1).Servico.ExigibilidadeISS = 6;
            Rps(lote, 1).Servico.Valores.DescontoIncondicionadoSpecified = true;
            Rps(lote, 1).Servico.Valores.DescontoIncondicionado = 20m;
            // The second RPS loses its complement, so its base comes from ValorServicos less the
            // discount.
            lote.ComplementoRps[1].Complemento = null;
            EnviarLote(lote);

            XElement[] rps = RpsRecebidos();
            Assert.Equal(new[] { "4", "5" }, rps.Select(r => Valor(r, "NaturezaOperacao")));
            // The complement "900,00", read in pt-BR; without it, ValorServicos less the discount.
            Assert.Equal(new[] { "900.00", "480.00" }, rps.Select(r => Valor(r, "BaseCalculo")));
            // 1000.00 - 50.00 ISS retained - 6.50 - 30.00; 500.00 - 20.00.
            Assert.Equal(new[] { "913.50", "480.00" }, rps.Select(r => Valor(r, "ValorLiquidoNfse")));
            // ISS retained only where IssRetido is 1.
            Assert.Equal(new[] { "50.00", null }, rps.Select(r => Valor(r, "ValorIssRetido")));
            // Discriminacao is cut to 100 characters and OutrasInformacoes to 255.
            Assert.Equal(100, Valor(rps[0], "Discriminacao").Length);
            Assert.Equal(255, Valor(rps[0], "OutrasInformacoes").Length);
            // With the second RPS's Complemento null, no OutrasInformacoes element is sent.
            Assert.Null(Valor(rps[1], "OutrasInformacoes"));
            // Each RPS carries its own tomador's state registration.
            Assert.Equal(new[] { "111222333", "ISENTO" }, rps.Select(r => Valor(r, "InscricaoEstadual")));
            // The first RPS's items keep quantities 10 and 1 from ComplementoServicos.
            Assert.Equal(new[] { "10", "1" }, Elementos(rps[0], "Quantidade").Select(q => q.Value));
        }

        [Fact]
        public void Complementos_do_configurador_mudam_a_serie_substituida_os_itens_e_o_timeout()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio lote = Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps");
            // Adds a substituted RPS with série "B" to the first RPS.
            Rps(lote, 0).Rps.RpsSubstituido = new nfsetipos.tcIdentificacaoRps { Numero = "9", Serie = "B", Tipo = 1 };
            // The second item gets quantity 3 and unit value 33.33 against a ValorServicos of 100,
            // so 3 × 33.33 = 99.99 does not match.
            lote.ComplementoServicos[1].Quantidade = 3;
            lote.ComplementoServicos[1].ValorUnitario = 33.33m;
            lote.ComplementoServicos[1].Servico.Valores.ValorServicos = 100m;

            EnviarLote(lote);
            XElement rps = RpsRecebidos()[0];
            // By default the substituted série is sent as "E", not the "B" given.
            Assert.Equal("E", Valor(Elementos(rps, "RpsSubstituido")[0], "Serie"));
            // With no complementos.txt, the mismatched quantity and unit value go out as given.
            Assert.Equal(new[] { "3", "33.33" }, new[] { Elementos(rps, "Quantidade")[1].Value, Elementos(rps, "ValorUnitario")[1].Value });
            Assert.DoesNotContain("Timeout alterado", File.ReadAllText("nfse.log"));

            // Lines of the form CNPJ;key;value: SerieNfseAlterada "nao" keeps the série,
            // ValidaQuantidadeValorUnitario "SIM" turns the check on, and Timeout is 30.
            File.WriteAllLines("complementos.txt", new[] {
                Cnpj + ";SerieNfseAlterada;nao", Cnpj + ";ValidaQuantidadeValorUnitario;SIM", Cnpj + ";Timeout;30" });
            EnviarLote(lote);
            rps = RpsRecebidos()[0];
            Assert.Equal("B", Valor(Elementos(rps, "RpsSubstituido")[0], "Serie"));
            // With the check on, the mismatched item becomes quantity 1 with unit value 100, its
            // ValorServicos; the first item stays 10 at 80.00.
            Assert.Equal(new[] { "10", "1" }, Elementos(rps, "Quantidade").Select(q => q.Value));
            Assert.Equal(new[] { "80.00", "100" }, Elementos(rps, "ValorUnitario").Select(q => q.Value));
            // The configured 30 shows up in the log multiplied by 1000.
            Assert.Contains("para: 30000", File.ReadAllText("nfse.log"));
        }

        [Fact]
        public void Lote_com_erros_fica_na_situacao_3_com_as_mensagens()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio lote = Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps");
            // A zero ValorServicos on the second RPS makes the service reject the lot.
            Rps(lote, 1).Servico.Valores.ValorServicos = 0;
            EnviarLote(lote);

            XElement xml = Xml(ConsultarLote("1"));
            Assert.Equal("3", Valor(xml, "Situacao"));
            // Exactly one error code is reported for the lot, and with the lot in error NFS-e 1
            // does not exist, so the number query gets E06.
            Assert.Equal(new[] { "E02" }, Elementos(xml, "Codigo").Select(c => c.Value));
            Assert.Equal("E06", Valor(Xml(ConsultarNfse("1")), "Codigo"));
        }

        [Fact]
        public void Sincrono_sem_protocolo_ou_sem_tentativas()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio lote = Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps");
            string resposta = null;
            // With 0 as the first numeric argument, the plug-in answers E99 in the lot query's
            // format.
            plugin.BeltaroEnviarLoteRpsSincrono(lote, url, certificado, 0, 0, ref resposta);
            XElement xml = Xml(resposta);
            Assert.Equal("ConsultarLoteRpsResposta", xml.Name.LocalName);
            Assert.Equal("E99", Valor(xml, "Codigo"));
            Assert.Equal("O lote ainda não foi processado", Valor(xml, "Mensagem"));

            // An empty credential gets the service's message and no protocol.
            lote.Credenciais.Senha = "";
            // resposta is reused; the new answer replaces the previous one.
            plugin.BeltaroEnviarLoteRpsSincrono(lote, url, certificado, 3, 0, ref resposta);
            xml = Xml(resposta);
            Assert.Equal("ConsultarLoteRpsResposta", xml.Name.LocalName);
            Assert.Equal("E01", Valor(xml, "Codigo"));
        }

        [Fact]
        public void Situacao_so_com_mensagens_e_verificada_e_devolvida()
        {
            // The service answers the unknown protocol with a message list only: no code in
            // verificarSituacao's list, so situation 2, and the service's message reaches the host.
            XElement xml = Xml(ConsultarLote("77"));
            Assert.Equal("ConsultarLoteRpsResposta", xml.Name.LocalName);
            Assert.Equal("2", Valor(xml, "Situacao"));
            // Unknown protocol 77 is never created by this test, whose service received no lot.
            Assert.Equal("E04", Valor(xml, "Codigo"));
        }

        [Fact]
        public void Numero_de_nfse_longo_perde_o_prefixo_e_numero_ausente_traz_a_mensagem_do_servico()
        {
            EnviarLote(Exemplo<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps"));

            // The 12-digit number resolves to NFS-e 1 for both the query and the cancellation.
            Assert.Equal("1", Valor(Elementos(Xml(ConsultarNfse("202600000001")), "InfNfse").Single(), "Numero"));
            Assert.Equal("1", Valor(Elementos(Xml(CancelarNfse("202600000001")), "InfPedidoCancelamento").Single(), "Numero"));

            XElement xml = Xml(ConsultarNfse("99"));
            Assert.Equal("E06", Valor(xml, "Codigo"));
            // For a number with no NFS-e, the service's E06 message names the number asked for.
            Assert.Contains("99", Valor(xml, "Mensagem"));
        }
    }
}
