/*
 * Decodes tube status. The first four characters form a 16-bit mask where bit i flags tube i as
 * full, followed by one count byte per tube from character 4.
 */
using System;

namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_TubeStatus : MDBinterfaceFrame
    {
        public int[] coinQtd { get; private set; }
        public bool[] coinFull { get; private set; }
        
        public Frame_CoinAcceptor_TubeStatus()
        {
            coinQtd = new int[16];
            coinFull = new bool[16];
        }
        
        public override bool Parse()
        {
            try
            {
                int aux = GetInt(0,DataStr);
                int bit = 0x01;
                for (int i = 0; i < 16; i++)
                {
                    if ((aux & bit) != 0) coinFull[i] = true;
                    bit = bit << 1;
                    coinQtd[i] = GetByte(4 + (i * 2), DataStr);
                }
            }
            catch(Exception e){
                Console.WriteLine(e);
                // A read that starts beyond the end of the data throws; the exception is printed
                // to the console and reported as a failed parse rather than passed on.
                return false;
            }
            return true;
        }

    }
}
