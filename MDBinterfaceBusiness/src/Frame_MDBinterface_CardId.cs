/*
 * Builds the card id from the data bytes as characters and skips the last byte; ten characters
 * give (10-2)/2 = 4 characters of id.
 */
using System;

namespace MDBinterfaceBusiness
{
    public class Frame_MDBinterface_CardId : MDBinterfaceFrame
    {
        public string cardId { get; private set; }

        public Frame_MDBinterface_CardId() {}

        public override bool Parse()
        {
            cardId = "";
            for (int ifs = 0; ifs < (DataStr.Length - 2)/2; ifs++)
            {
                int val = GetByte(ifs * 2, DataStr);
                cardId = cardId + Convert.ToString((char)val); 
            }
            return true;
        }
    }
}
