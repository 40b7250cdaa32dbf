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
}
