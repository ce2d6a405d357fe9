// Opens the port the board stand-in printed, runs the coin acceptor's start-up and prints what came back,
// then the door events and coins the board pushes until Enter.
using System;
using MDBinterfaceBusiness;

class Program
{
    static void Main(string[] args)
    {
        var listener = new rs232listener();
        Console.WriteLine(listener.openCOM(args[0], 9600).Message);
        listener.Frames_Received += frame => Console.WriteLine("Frame: " + frame);
        listener.Frame_MDBinterfaceDoorStatus_Received += frame => Console.WriteLine("Door: " + frame);
        listener.Frame_CoinAcceptorPoll_Received += frame => Console.WriteLine("Coin: " + frame);
        var result = new CoinAcceptorInit(new MDBinterfaceMessageSender(listener)).Init();
        Console.WriteLine("{0}: {1}", result.Ok ? "Ok" : "Error", result.Message);
        Console.ReadLine();
        listener.closeCOM();
    }
}
