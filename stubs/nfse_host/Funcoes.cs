// Stand-in for the host program's library Funcoes: the per-CPF/CNPJ settings of the host's configurator.
using System.IO;

namespace Funcoes
{
    public static class FunGenericas
    {
        /// <summary>
        /// Reads the setting nome of the CPF/CNPJ cnpj from complementos.txt in the working directory,
        /// one setting a line as CNPJ;Nome;Valor. Returns "" when the file or the setting is missing.
        /// </summary>
        public static string BuscaComplementosConfigurador(string cnpj, string nome)
        {
            if (!File.Exists("complementos.txt")) return "";
            foreach (string linha in File.ReadAllLines("complementos.txt"))
            {
                string[] partes = linha.Split(new char[] { ';' }, 3);
                if (partes.Length == 3 && partes[0] == cnpj && partes[1] == nome) return partes[2];
            }
            return "";
        }
    }
}
