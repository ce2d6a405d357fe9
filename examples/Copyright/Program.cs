// Describes this machine and makes its activation request; reads a usage key given as argument.
using System;
using QuabeLor.Copyright;

class Program
{
    static void Main(string[] args)
    {
        var info = new SystemInfo();
        info.LoadInfo();
        Console.WriteLine("OS: {0}\nProcessor: {1}\nHost: {2}\nIP: {3}", info.OperatingSystem, info.ProcessorName, info.HostName, info.IpAddress);
        var chave = new ChaveUtilizacao(args.Length > 0 ? args[0] : "");
        Console.WriteLine("Usage key valid: {0}", chave.IsValid());
        var pedido = ChaveActivacao.GeneratePedidoActivacao(chave);
        var lido = new ChaveActivacao(pedido);
        Console.WriteLine("Activation request: {0} ({1}, parameter {2})", pedido, lido.TipoChave, lido.ParametroActivacao);
    }
}
