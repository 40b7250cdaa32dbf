/*
 * Checks the plug-in's two fixed answers, its version and its service URLs, without a service;
 * both come back through ref strings started as null, and production comes back empty rather than
 * null.
 */
using nfsecomum;
using Xunit;

namespace tests
{
    public class PluginTests
    {
        private readonly IPluginSolucao plugin = new plugins.plugin_simpliss();

        [Fact]
        public void Versao_da_12()
        {
            string versao = null;
            plugin.Versao(ref versao);
            Assert.Equal("12", versao);
        }

        [Fact]
        public void RetornaURLs_da_homologacao_e_producao_vazia()
        {
            string producao = null, homologacao = null;
            plugin.RetornaURLs(ref producao, ref homologacao);
            Assert.Equal("", producao);
            Assert.Equal("http://wshomologacao.simplissweb.com.br/nfseservice.svc", homologacao);
        }
    }
}
