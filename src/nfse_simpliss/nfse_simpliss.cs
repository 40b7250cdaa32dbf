namespace nfse_simpliss {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [WebServiceBindingAttribute(Name="BasicHttpBinding_INfseService", Namespace="http://tempuri.org/")]
    public class NfseService : SoapHttpClientProtocol {
        public NfseService() {
            this.Url = "http://wshomologacao.simplissweb.com.br/nfseservice.svc";
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/Versao", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string Versao() {
            object[] results = this.Invoke("Versao", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginVersao(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Versao", new object[0], callback, asyncState);
        }
        
        public string EndVersao(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/RecepcionarLoteRps", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public EnviarLoteRpsResposta RecepcionarLoteRps(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("RecepcionarLoteRps", new object[] {
                        EnviarLoteRpsEnvio,
                        pParam});
            return ((EnviarLoteRpsResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginRecepcionarLoteRps(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RecepcionarLoteRps", new object[] {
                        EnviarLoteRpsEnvio,
                        pParam}, callback, asyncState);
        }
        
        public EnviarLoteRpsResposta EndRecepcionarLoteRps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EnviarLoteRpsResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/ConsultarSituacaoLoteRps", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ConsultarSituacaoLoteRpsResposta ConsultarSituacaoLoteRps(ConsultarSituacaoLoteRpsEnvio ConsultarSituacaoLoteRpsEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("ConsultarSituacaoLoteRps", new object[] {
                        ConsultarSituacaoLoteRpsEnvio,
                        pParam});
            return ((ConsultarSituacaoLoteRpsResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginConsultarSituacaoLoteRps(ConsultarSituacaoLoteRpsEnvio ConsultarSituacaoLoteRpsEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConsultarSituacaoLoteRps", new object[] {
                        ConsultarSituacaoLoteRpsEnvio,
                        pParam}, callback, asyncState);
        }
        
        public ConsultarSituacaoLoteRpsResposta EndConsultarSituacaoLoteRps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConsultarSituacaoLoteRpsResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/ConsultarNfsePorRps", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ConsultarNfseRpsResposta ConsultarNfsePorRps(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("ConsultarNfsePorRps", new object[] {
                        ConsultarNfseRpsEnvio,
                        pParam});
            return ((ConsultarNfseRpsResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginConsultarNfsePorRps(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConsultarNfsePorRps", new object[] {
                        ConsultarNfseRpsEnvio,
                        pParam}, callback, asyncState);
        }
        
        public ConsultarNfseRpsResposta EndConsultarNfsePorRps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConsultarNfseRpsResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/ConsultarNfse", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ConsultarNfseResposta ConsultarNfse(ConsultarNfseEnvio ConsultarNfseEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("ConsultarNfse", new object[] {
                        ConsultarNfseEnvio,
                        pParam});
            return ((ConsultarNfseResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginConsultarNfse(ConsultarNfseEnvio ConsultarNfseEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConsultarNfse", new object[] {
                        ConsultarNfseEnvio,
                        pParam}, callback, asyncState);
        }
        
        public ConsultarNfseResposta EndConsultarNfse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConsultarNfseResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/ConsultarLoteRps", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ConsultarLoteRpsResposta ConsultarLoteRps(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("ConsultarLoteRps", new object[] {
                        ConsultarLoteRpsEnvio,
                        pParam});
            return ((ConsultarLoteRpsResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginConsultarLoteRps(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConsultarLoteRps", new object[] {
                        ConsultarLoteRpsEnvio,
                        pParam}, callback, asyncState);
        }
        
        public ConsultarLoteRpsResposta EndConsultarLoteRps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConsultarLoteRpsResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/CancelarNfse", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CancelarNfseResposta CancelarNfse(CancelarNfseEnvio CancelarNfseEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("CancelarNfse", new object[] {
                        CancelarNfseEnvio,
                        pParam});
            return ((CancelarNfseResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginCancelarNfse(CancelarNfseEnvio CancelarNfseEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelarNfse", new object[] {
                        CancelarNfseEnvio,
                        pParam}, callback, asyncState);
        }
        
        public CancelarNfseResposta EndCancelarNfse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CancelarNfseResposta)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.sistema.com.br/Sistema.Ws.Nfse/INfseService/GerarNfse", RequestNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", ResponseNamespace="http://www.sistema.com.br/Sistema.Ws.Nfse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GerarNovaNfseResposta GerarNfse(GerarNovaNfseEnvio GerarNovaNfseEnvio, ddDuasStrings pParam) {
            object[] results = this.Invoke("GerarNfse", new object[] {
                        GerarNovaNfseEnvio,
                        pParam});
            return ((GerarNovaNfseResposta)(results[0]));
        }
        
        public System.IAsyncResult BeginGerarNfse(GerarNovaNfseEnvio GerarNovaNfseEnvio, ddDuasStrings pParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GerarNfse", new object[] {
                        GerarNovaNfseEnvio,
                        pParam}, callback, asyncState);
        }
        
        public GerarNovaNfseResposta EndGerarNfse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GerarNovaNfseResposta)(results[0]));
        }
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class EnviarLoteRpsEnvio {
        public tcLoteRps LoteRps;
        
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcLoteRps {
        [XmlElement(DataType="nonNegativeInteger")]
        public string NumeroLote;
        
        public string Cnpj;
        
        public string InscricaoMunicipal;
        
        public int QuantidadeRps;
        
        [XmlArrayItem("Rps", IsNullable=false)]
        public tcRps[] ListaRps;
        
        [XmlAttribute()]
        public string id;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcRps {
        public tcInfRps InfRps;
        
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcInfRps {
        public tcIdentificacaoRps IdentificacaoRps;
        
        public System.DateTime DataEmissao;
        
        public sbyte NaturezaOperacao;
        
        public sbyte RegimeEspecialTributacao;
        
        [XmlIgnore()]
        public bool RegimeEspecialTributacaoSpecified;
        
        public sbyte OptanteSimplesNacional;
        
        public sbyte IncentivadorCultural;
        
        public sbyte Status;
        
        public tcIdentificacaoRps RpsSubstituido;
        
        public string OutrasInformacoes;
        
        public tcDadosServico Servico;
        
        public tcIdentificacaoPrestador Prestador;
        
        public tcDadosTomador Tomador;
        
        public tcIdentificacaoIntermediarioServico IntermediarioServico;
        
        public tcDadosConstrucaoCivil ContrucaoCivil;
        
        [XmlAttribute()]
        public string id;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoRps {
        [XmlElement(DataType="nonNegativeInteger")]
        public string Numero;
        
        public string Serie;
        
        public sbyte Tipo;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentNovaNfse {
        public tcIdentificacaoPrestador IdentificacaoPrestador;
        
        [XmlElement(DataType="nonNegativeInteger")]
        public string Numero;
        
        public string Serie;
        
        public string CodigoVerificacao;
        
        public System.DateTime DataEmissao;
        
        public string Link;
        
        [XmlAttribute()]
        public string id;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoPrestador {
        public string Cnpj;
        
        public string InscricaoMunicipal;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ddDuasStrings {
        public string P1;
        
        public string P2;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureType {
        [XmlAnyElement()]
        public System.Xml.XmlElement[] Any;
        
        [XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcDadosServico {
        public tcValores Valores;
        
        public string ItemListaServico;
        
        public int CodigoCnae;
        [XmlIgnore()]
        public bool CodigoCnaeSpecified;
        
        public string CodigoTributacaoMunicipio;
        
        public string Discriminacao;
        
        public int CodigoMunicipio;
        
        [XmlElement("ItensServico")]
        public tcItemServico[] ItensServico;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcValores {
        public decimal ValorServicos;
        
        public decimal ValorDeducoes;
        [XmlIgnore()]
        public bool ValorDeducoesSpecified;
        
        public decimal ValorPis;
        [XmlIgnore()]
        public bool ValorPisSpecified;
        
        public decimal ValorCofins;
        [XmlIgnore()]
        public bool ValorCofinsSpecified;
        
        public decimal ValorInss;
        [XmlIgnore()]
        public bool ValorInssSpecified;
        
        public decimal ValorIr;
        [XmlIgnore()]
        public bool ValorIrSpecified;
        
        public decimal ValorCsll;
        [XmlIgnore()]
        public bool ValorCsllSpecified;
        
        public sbyte IssRetido;
        
        public decimal ValorIss;
        [XmlIgnore()]
        public bool ValorIssSpecified;
        
        public decimal ValorIssRetido;
        [XmlIgnore()]
        public bool ValorIssRetidoSpecified;
        
        public decimal OutrasRetencoes;
        [XmlIgnore()]
        public bool OutrasRetencoesSpecified;
        
        public decimal BaseCalculo;
        [XmlIgnore()]
        public bool BaseCalculoSpecified;
        
        public decimal Aliquota;
        [XmlIgnore()]
        public bool AliquotaSpecified;
        
        public decimal ValorLiquidoNfse;
        [XmlIgnore()]
        public bool ValorLiquidoNfseSpecified;
        
        public decimal DescontoIncondicionado;
        [XmlIgnore()]
        public bool DescontoIncondicionadoSpecified;
        
        public decimal DescontoCondicionado;
        [XmlIgnore()]
        public bool DescontoCondicionadoSpecified;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcItemServico {
        public string Descricao;
        
        public decimal Quantidade;
        
        public decimal ValorUnitario;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcDadosTomador {
        public tcIdentificacaoTomador IdentificacaoTomador;
        
        public string RazaoSocial;
        
        public tcEndereco Endereco;
        
        public tcContato Contato;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoTomador {
        public tcCpfCnpj CpfCnpj;
        
        public string InscricaoMunicipal;
        
        public string InscricaoEstadual;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcCpfCnpj {
        [XmlElement("Cnpj", typeof(string))]
        [XmlElement("Cpf", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item;
        
        [XmlIgnore()]
        public ItemChoiceType ItemElementName;
    }
    
    [Serializable()]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd", IncludeInSchema=false)]
    public enum ItemChoiceType {
        Cnpj,
        
        Cpf,
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcEndereco {
        public string Endereco;
        
        public string Numero;
        
        public string Complemento;
        
        public string Bairro;
        
        public int CodigoMunicipio;
        [XmlIgnore()]
        public bool CodigoMunicipioSpecified;
        
        public string Uf;
        
        public int Cep;
        [XmlIgnore()]
        public bool CepSpecified;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcContato {
        public string Telefone;
        
        public string Email;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoIntermediarioServico {
        public string RazaoSocial;
        
        public tcCpfCnpj CpfCnpj;
        
        public string InscricaoMunicipal;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcDadosConstrucaoCivil {
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class EnviarLoteRpsResposta {
        [XmlElement("DataRecebimento", typeof(System.DateTime))]
        [XmlElement("ListaMensagemRetorno", typeof(EnviarLoteRpsRespostaListaMensagemRetorno))]
        [XmlElement("NumeroLote", typeof(string), DataType="nonNegativeInteger")]
        [XmlElement("Protocolo", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;
        
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType3[] ItemsElementName;
    }
    
    [Serializable()]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd", IncludeInSchema=false)]
    public enum ItemsChoiceType3 {
        DataRecebimento,
        
        ListaMensagemRetorno,
        
        NumeroLote,
        
        Protocolo,
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class EnviarLoteRpsRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcMensagemRetorno {
        public string Codigo;
        
        public string Mensagem;
        
        public string Correcao;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarSituacaoLoteRpsEnvio {
        public tcIdentificacaoPrestador Prestador;
        
        public string Protocolo;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarSituacaoLoteRpsResposta {
        [XmlElement("ListaMensagemRetorno", typeof(ConsultarSituacaoLoteRpsRespostaListaMensagemRetorno))]
        [XmlElement("NumeroLote", typeof(string), DataType="nonNegativeInteger")]
        [XmlElement("Situacao", typeof(sbyte))]
        public object[] Items;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarSituacaoLoteRpsRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarLoteRpsEnvio {
        public tcIdentificacaoPrestador Prestador;
        
        public string Protocolo;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarLoteRpsResposta {
        [XmlElement("ListaMensagemRetorno", typeof(ConsultarLoteRpsRespostaListaMensagemRetorno))]
        [XmlElement("ListaNfse", typeof(ConsultarLoteRpsRespostaListaNfse))]
        public object Item;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarLoteRpsRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarLoteRpsRespostaListaNfse {
        [XmlElement("CompNfse")]
        public tcCompNfse[] CompNfse;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseRpsEnvio {
        public tcIdentificacaoRps IdentificacaoRps;
        
        public tcIdentificacaoPrestador Prestador;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseRpsResposta {
        [XmlElement("CompNfse", typeof(tcCompNfse))]
        [XmlElement("ListaMensagemRetorno", typeof(ConsultarNfseRpsRespostaListaMensagemRetorno))]
        public object Item;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseRpsRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseEnvio {
        public tcIdentificacaoPrestador Prestador;
        
        [XmlElement(DataType="nonNegativeInteger")]
        public string NumeroNfse;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseResposta {
        [XmlElement("ListaMensagemRetorno", typeof(ConsultarNfseRespostaListaMensagemRetorno))]
        [XmlElement("ListaNfse", typeof(ConsultarNfseRespostaListaNfse))]
        public object Item;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class ConsultarNfseRespostaListaNfse {
        [XmlElement("CompNfse")]
        public tcCompNfse[] CompNfse;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class CancelarNfseEnvio {
        public tcPedidoCancelamento Pedido;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class CancelarNfseResposta {
        [XmlElement("Cancelamento", typeof(tcCancelamentoNfse))]
        [XmlElement("ListaMensagemRetorno", typeof(CancelarNfseRespostaListaMensagemRetorno))]
        public object Item;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class CancelarNfseRespostaListaMensagemRetorno {
        [XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcCompNfse {
        public tcNfse Nfse;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcNfse {
        public tcInfNfse InfNfse;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcInfNfse {
        [XmlElement(DataType="nonNegativeInteger")]
        public string Numero;
        
        public string CodigoVerificacao;
        
        public System.DateTime DataEmissao;
        
        public tcIdentificacaoRps IdentificacaoRps;
        
        public System.DateTime DataEmissaoRps;
        
        public sbyte NaturezaOperacao;
        
        public sbyte OptanteSimplesNacional;
        
        public sbyte IncentivadorCultural;
        
        public System.DateTime Competencia;
        
        public tcDadosServico Servico;
        
        public tcDadosPrestador PrestadorServico;
        
        public tcDadosTomador TomadorServico;
        
        public tcIdentificacaoIntermediarioServico IntermediarioServico;
        
        public tcIdentificacaoOrgaoGerador OrgaoGerador;
        
        [XmlAttribute()]
        public string id;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcDadosPrestador {
        public tcIdentificacaoPrestador IdentificacaoPrestador;
        
        public tcEndereco Endereco;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoOrgaoGerador {
        public int CodigoMunicipio;
        
        public string Uf;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcPedidoCancelamento {
        public tcInfPedidoCancelamento InfPedidoCancelamento;
        
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcInfPedidoCancelamento {
        public tcIdentificacaoNfse IdentificacaoNfse;
        
        public string CodigoCancelamento;
        
        [XmlAttribute()]
        public string id;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcIdentificacaoNfse {
        [XmlElement(DataType="nonNegativeInteger")]
        public string Numero;
        
        public string Cnpj;
        
        public string InscricaoMunicipal;
        
        public int CodigoMunicipio;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcCancelamentoNfse {
        public tcConfirmacaoCancelamento Confirmacao;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class tcConfirmacaoCancelamento {
        public tcPedidoCancelamento Pedido;
        
        public System.DateTime DataHoraCancelamento;
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class GerarNovaNfseEnvio {
    }
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [XmlType(Namespace="http://www.sistema.com.br/Nfse/arquivos/nfse_3.xsd")]
    public class GerarNovaNfseResposta {
    }
}
