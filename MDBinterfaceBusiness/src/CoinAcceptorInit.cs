/*
 * Runs coin acceptor start-up sequences through the shared message sender. Each step is checked
 * before the next one is sent, and the first failure returns an error prefixed with a step label,
 * so no later request is sent after a failed one.
 */
using System;
namespace MDBinterfaceBusiness
{
    public class CoinAcceptorInit{
        MDBinterfaceMessageSender messageSender;
        
        public CoinAcceptorInit(MDBinterfaceMessageSender messageSender) {
            this.messageSender = messageSender;
        }
        
        public BoolResult Init(){
          
          BoolResult result = messageSender.Request_CA_Setup();
          if(!result.Ok) return BoolResult.Error("Setup: "+ result.Message);

          result = messageSender.Request_CA_Version();
          if(!result.Ok) return BoolResult.Error("Version: "+ result.Message);

          result = messageSender.Request_CA_TubeStatus();
          if(!result.Ok) return BoolResult.Error("Tube Status: "+ result.Message);
          
          result = messageSender.Disable_CA_CoinAcceptance();
          if(!result.Ok) return BoolResult.Error("Acceptance Enable: "+ result.Message);
          
          return BoolResult.NewOk ("Init Successful");
      }
      
      /// <summary>
      /// Disables acceptance before setup, and on success returns the setup response itself,
      /// keeping its message and data instead of a fixed success text.
      /// </summary>
      public BoolResult InitShort() {
          BoolResult result = messageSender.Disable_CA_CoinAcceptance();
          if(!result.Ok) return BoolResult.Error("Acceptance Enable: "+ result.Message);

          result = messageSender.Request_CA_Setup();
          if(!result.Ok) return BoolResult.Error("Setup: "+ result.Message);
          
          return result;
      }
    }
}
