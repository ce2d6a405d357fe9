// Opens the port the board stand-in printed, runs the coin acceptor's start-up and prints what came back.
using System;
using MDBinterfaceBusiness;

class Program
{
    static void Main(string[] args)
    {
        var listener = new rs232listener();
        Console.WriteLine(listener.openCOM(args[0], 9600).Message);
        listener.Frames_Received += frame => Console.WriteLine("Frame: " + frame);
        var result = new CoinAcceptorInit(new MDBinterfaceMessageSender(listener)).Init();
        Console.WriteLine("{0}: {1}", result.Ok ? "Ok" : "Error", result.Message);
        listener.closeCOM();
    }
}
