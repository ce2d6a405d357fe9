// Calls two operations of the SIGE3 web service asynchronously with the generated client and prints the results.
// Arguments: the service's URL, a login (codevision, inovar or edubox), its password parameter, a user id.
using System;
using System.Threading;
using Tester2.S3WS;

class Program
{
    static void Main(string[] args)
    {
        var client = new Tester2.S3WS.SIGE3WebService
        {
            Url = args[0],
            Token = global::SIGE3WebService.AuthenticationManager.GenerateToken(args[1], args[2], DateTime.Now.Ticks.ToString())
        };
        var done = new CountdownEvent(2);
        client.GetAllCicloCompleted += (s, e) =>
        {
            if (e.Error != null) Console.WriteLine("GetAllCiclo: " + e.Error.Message);
            else foreach (var c in e.Result) Console.WriteLine("Ciclo {0}: {1}", c.ID, c.Nome);
            done.Signal();
        };
        client.GetUtilizadorCompleted += (s, e) =>
        {
            if (e.Error != null) Console.WriteLine("GetUtilizador: " + e.Error.Message);
            else if (e.Result == null) Console.WriteLine("Utilizador {0}: não existe", e.UserState);
            else Console.WriteLine("Utilizador {0}: {1}, processo {2}, {3}", e.Result.ID, e.Result.Nome, e.Result.Processo, e.Result.Tipo);
            done.Signal();
        };
        client.GetAllCicloAsync("ciclos");
        client.GetUtilizadorAsync(long.Parse(args[3]), args[3]);
        done.Wait(TimeSpan.FromSeconds(60));
    }
}
