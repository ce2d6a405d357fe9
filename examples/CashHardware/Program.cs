// Shows a cash result and the value of a stock of coins.
using System;
using CashHardware;

class Program
{
    static void Main()
    {
        var coins = new Dinheiro { Qtd = 3, ValorUnitario = 0.5f };
        var result = ResultCash.NewOk(coins, "3 x 0.50");
        Console.WriteLine("{0} {1}: {2}", result.Ok, result.Message, ((Dinheiro)result.Dados).Valor);
        Console.WriteLine(ResultCash.Error("Sem troco para {0} ({1})", 7.5m, "notas").Message);
    }
}
