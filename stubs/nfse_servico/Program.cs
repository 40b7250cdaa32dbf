// Starts the stand-in NFS-e web service: nfse_servico.exe [prefix], prefix default http://127.0.0.1:8090/.
using System;
using System.Threading;

namespace nfse_servico
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefixo = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            ServicoNfse servico = new ServicoNfse(prefixo);
            servico.Iniciar();
            Console.WriteLine("Serviço NFS-e em " + prefixo);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
