// Stand-in for the host program's library nfsetipos: the host's request and reply types (ABRASF schema),
// with the members that the plug-in reads or writes.
using System;
using System.Xml.Serialization;

namespace nfsetipos
{
    internal static class Ns { public const string Abrasf = "http://www.abrasf.org.br/nfse.xsd"; }

    // Requests of the host

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class BeltaroEnviarLoteRpsEnvio
    {
        public tcCredenciais Credenciais;
        public EnviarLoteRpsEnvio EnviarLoteRpsEnvio;
        public tcComplementoLote ComplementoLote;
        [XmlElement("ComplementoRps")] public tcComplementoRps[] ComplementoRps;
        [XmlElement("ComplementoServicos")] public tcComplementoServico[] ComplementoServicos;
    }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class BeltaroConsultarLoteRpsEnvio
    {
        public tcCredenciais Credenciais;
        public ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio;
    }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class BeltaroCancelarNfseEnvio
    {
        public tcCredenciais Credenciais;
        public CancelarNfseEnvio CancelarNfseEnvio;
    }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class BeltaroConsultarNfseEnvio
    {
        public tcCredenciais Credenciais;
        public ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio;
    }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class BeltaroConsultarNfseRpsEnvio
    {
        public tcCredenciais Credenciais;
        public ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcCredenciais { public string Usuario; public string Senha; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcComplementoLote { public tcDadosPrestador DadosPrestador; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDadosPrestador { public tcIdentificacaoPrestador IdentificacaoPrestador; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcComplementoRps
    {
        public tcIdentificacaoRps IdentificacaoRps;
        [XmlElement("Complemento")] public tcComplemento[] Complemento;
        public string Observacao;
        public string InscricaoEstadualTomador;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcComplemento { public string Nome; public string Valor; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcComplementoServico
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public decimal Quantidade;
        public decimal ValorUnitario;
        public tcDadosServico Servico;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class EnviarLoteRpsEnvio { public tcLoteRps LoteRps; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcLoteRps
    {
        public string NumeroLote;
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
        public int QuantidadeRps;
        [XmlArrayItem("Rps", IsNullable = false)] public tcDeclaracaoPrestacaoServico[] ListaRps;
        [XmlAttribute] public string Id;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDeclaracaoPrestacaoServico { public tcInfDeclaracaoPrestacaoServico InfDeclaracaoPrestacaoServico; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcInfDeclaracaoPrestacaoServico
    {
        public tcInfRps Rps;
        public DateTime Competencia;
        public tcDadosServico Servico;
        public tcIdentificacaoPrestador Prestador;
        public tcDadosTomador Tomador;
        public tcDadosIntermediario Intermediario;
        public tcDadosConstrucaoCivil ConstrucaoCivil;
        public sbyte RegimeEspecialTributacao;
        [XmlIgnore] public bool RegimeEspecialTributacaoSpecified;
        public sbyte OptanteSimplesNacional;
        public sbyte IncentivoFiscal;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcInfRps
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public DateTime DataEmissao;
        public sbyte Status;
        public tcIdentificacaoRps RpsSubstituido;
        [XmlAttribute] public string Id;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoRps { public string Numero; public string Serie; public sbyte Tipo; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDadosServico
    {
        public tcValoresDeclaracaoServico Valores;
        public sbyte IssRetido;
        public sbyte ResponsavelRetencao;
        [XmlIgnore] public bool ResponsavelRetencaoSpecified;
        public string ItemListaServico;
        public int CodigoCnae;
        [XmlIgnore] public bool CodigoCnaeSpecified;
        public string CodigoTributacaoMunicipio;
        public string Discriminacao;
        public int CodigoMunicipio;
        public string CodigoPais;
        public sbyte ExigibilidadeISS;
        public int MunicipioIncidencia;
        [XmlIgnore] public bool MunicipioIncidenciaSpecified;
        public string NumeroProcesso;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcValoresDeclaracaoServico
    {
        public decimal ValorServicos;
        public decimal ValorDeducoes;
        [XmlIgnore] public bool ValorDeducoesSpecified;
        public decimal ValorPis;
        [XmlIgnore] public bool ValorPisSpecified;
        public decimal ValorCofins;
        [XmlIgnore] public bool ValorCofinsSpecified;
        public decimal ValorInss;
        [XmlIgnore] public bool ValorInssSpecified;
        public decimal ValorIr;
        [XmlIgnore] public bool ValorIrSpecified;
        public decimal ValorCsll;
        [XmlIgnore] public bool ValorCsllSpecified;
        public decimal OutrasRetencoes;
        [XmlIgnore] public bool OutrasRetencoesSpecified;
        public decimal ValorIss;
        [XmlIgnore] public bool ValorIssSpecified;
        public decimal Aliquota;
        [XmlIgnore] public bool AliquotaSpecified;
        public decimal DescontoIncondicionado;
        [XmlIgnore] public bool DescontoIncondicionadoSpecified;
        public decimal DescontoCondicionado;
        [XmlIgnore] public bool DescontoCondicionadoSpecified;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoPrestador { public tcCpfCnpj CpfCnpj; public string InscricaoMunicipal; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcCpfCnpj
    {
        [XmlElement("Cnpj", typeof(string))] [XmlElement("Cpf", typeof(string))] [XmlChoiceIdentifier("ItemElementName")]
        public string Item;
        [XmlIgnore] public ItemChoiceType ItemElementName;
    }

    [XmlType(Namespace = Ns.Abrasf, IncludeInSchema = false)]
    public enum ItemChoiceType { Cnpj, Cpf }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDadosTomador
    {
        public tcIdentificacaoTomador IdentificacaoTomador;
        public string RazaoSocial;
        public tcEndereco Endereco;
        public tcContato Contato;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoTomador { public tcCpfCnpj CpfCnpj; public string InscricaoMunicipal; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcEndereco
    {
        public string Endereco;
        public string Numero;
        public string Complemento;
        public string Bairro;
        public int CodigoMunicipio;
        [XmlIgnore] public bool CodigoMunicipioSpecified;
        public string Uf;
        public int CodigoPais;
        [XmlIgnore] public bool CodigoPaisSpecified;
        public string Cep;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcContato { public string Telefone; public string Email; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDadosIntermediario { public tcIdentificacaoIntermediario IdentificacaoIntermediario; public string RazaoSocial; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoIntermediario { public tcCpfCnpj CpfCnpj; public string InscricaoMunicipal; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcDadosConstrucaoCivil { }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarLoteRpsEnvio { public tcIdentificacaoPrestador Prestador; public string Protocolo; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class CancelarNfseEnvio { public tcPedidoCancelamento Pedido; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcPedidoCancelamento { public tcInfPedidoCancelamento InfPedidoCancelamento; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcInfPedidoCancelamento
    {
        public tcIdentificacaoNfse IdentificacaoNfse;
        public sbyte CodigoCancelamento;
        [XmlIgnore] public bool CodigoCancelamentoSpecified;
        [XmlAttribute] public string Id;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoNfse
    {
        public string Numero;
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
        public int CodigoMunicipio;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarNfseFaixaEnvio { public tcIdentificacaoPrestador Prestador; public ConsultarNfseFaixaEnvioFaixa Faixa; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarNfseFaixaEnvioFaixa { public string NumeroNfseInicial; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarNfseRpsEnvio { public tcIdentificacaoRps IdentificacaoRps; public tcIdentificacaoPrestador Prestador; }

    // Replies to the host

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class EnviarLoteRpsResposta
    {
        [XmlElement("DataRecebimento", typeof(DateTime))]
        [XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [XmlElement("NumeroLote", typeof(string))]
        [XmlElement("Protocolo", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;
        [XmlElement("ItemsElementName")] [XmlIgnore] public ItemsChoiceType3[] ItemsElementName;
    }

    [XmlType(Namespace = Ns.Abrasf, IncludeInSchema = false)]
    public enum ItemsChoiceType3 { DataRecebimento, ListaMensagemRetorno, NumeroLote, Protocolo }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class ConsultarLoteRpsResposta
    {
        public sbyte Situacao;
        [XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [XmlElement("ListaNfse", typeof(ConsultarLoteRpsRespostaListaNfse))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarLoteRpsRespostaListaNfse { [XmlElement("CompNfse")] public tcCompNfse[] CompNfse; }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class CancelarNfseResposta
    {
        [XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [XmlElement("RetCancelamento", typeof(RetCancelamento))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class RetCancelamento { [XmlElement("NfseCancelamento")] public tcCancelamentoNfse[] NfseCancelamento; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcCancelamentoNfse { public tcConfirmacaoCancelamento Confirmacao; [XmlAttribute] public string versao; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcConfirmacaoCancelamento { public tcPedidoCancelamento Pedido; public DateTime DataHora; }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class ConsultarNfseFaixaResposta
    {
        [XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [XmlElement("ListaNfse", typeof(ConsultarNfseFaixaRespostaListaNfse))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ConsultarNfseFaixaRespostaListaNfse { [XmlElement("CompNfse")] public tcCompNfse[] CompNfse; }

    [XmlType(Namespace = Ns.Abrasf)] [XmlRoot(Namespace = Ns.Abrasf, IsNullable = false)]
    public class ConsultarNfseRpsResposta
    {
        [XmlElement("CompNfse", typeof(tcCompNfse))]
        [XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class ListaMensagemRetorno { [XmlElement("MensagemRetorno")] public tcMensagemRetorno[] MensagemRetorno; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcMensagemRetorno { public string Codigo; public string Mensagem; public string Correcao; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcCompNfse { public tcNfse Nfse; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcNfse { public tcInfNfse InfNfse; [XmlAttribute] public string versao; }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcInfNfse
    {
        public string Numero;
        public string CodigoVerificacao;
        public DateTime DataEmissao;
        public string NfseSubstituida;
        public string OutrasInformacoes;
        public tcValoresNfse ValoresNfse;
        public decimal ValorCredito;
        [XmlIgnore] public bool ValorCreditoSpecified;
        public tcEndereco EnderecoPrestadorServico;
        public tcIdentificacaoOrgaoGerador OrgaoGerador;
        public tcDeclaracaoPrestacaoServico DeclaracaoPrestacaoServico;
        [XmlAttribute] public string Id;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcValoresNfse
    {
        public decimal BaseCalculo;
        [XmlIgnore] public bool BaseCalculoSpecified;
        public decimal Aliquota;
        [XmlIgnore] public bool AliquotaSpecified;
        public decimal ValorIss;
        [XmlIgnore] public bool ValorIssSpecified;
        public decimal ValorLiquidoNfse;
    }

    [XmlType(Namespace = Ns.Abrasf)]
    public class tcIdentificacaoOrgaoGerador { public int CodigoMunicipio; public string Uf; }
}
