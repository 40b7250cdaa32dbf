// Stand-in for the host program's library nfsecomum: the plug-in interface, the log and the XML signer.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace nfsecomum
{
    /// <summary>The operations that the host calls on a plug-in.</summary>
    public interface IPluginSolucao
    {
        void Versao(ref string versao);
        void RetornaURLs(ref string producao, ref string homologacao);
        void BeltaroEnviarLoteRps(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroEnviarLoteRpsSincrono(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta);
        void BeltaroConsultarLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroCancelarNfse(nfsetipos.BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfse(nfsetipos.BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfseRps(nfsetipos.BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
    }

    /// <summary>Appends each line, with date and time, to nfse.log in the working directory.</summary>
    public static class Log
    {
        private static readonly object trava = new object();

        public static void WriteLine(string linha)
        {
            lock (trava)
            {
                File.AppendAllText("nfse.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + linha + Environment.NewLine);
            }
        }
    }

    /// <summary>Signs elements of a document with XML-DSig (enveloped, C14N, certificate in KeyInfo).</summary>
    public static class AssinadorXml
    {
        /// <summary>
        /// Signs every element named tag, referencing "#" + its idAttribute attribute, and puts each
        /// Signature in the element's parent right after it. The fourth argument has no use here.
        /// </summary>
        public static void AssinaXML(X509Certificate2 certificado, string tag, string idAttribute, string naoUsado, ref XmlDocument doc)
        {
            XmlNodeList nos = doc.GetElementsByTagName(tag, "*");
            XmlElement[] elementos = new XmlElement[nos.Count];
            for (int i = 0; i < nos.Count; i++) elementos[i] = (XmlElement)nos[i];

            foreach (XmlElement elemento in elementos)
            {
                SignedXml assinado = new SignedXml(doc);
                assinado.SigningKey = certificado.PrivateKey;

                Reference referencia = new Reference("#" + elemento.GetAttribute(idAttribute));
                referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                referencia.AddTransform(new XmlDsigC14NTransform());
                assinado.AddReference(referencia);

                KeyInfo chave = new KeyInfo();
                chave.AddClause(new KeyInfoX509Data(certificado));
                assinado.KeyInfo = chave;

                assinado.ComputeSignature();
                elemento.ParentNode.InsertAfter(doc.ImportNode(assinado.GetXml(), true), elemento);
            }
        }
    }
}
