/*
 * Brings the cashless reader up by sending setup, then config, then deactivate, in that order. It
 * stops at the first failed step and returns an error whose message is prefixed with that step's
 * label.
 */
namespace MDBinterfaceBusiness
{
  public class CashlessInit{
      MDBinterfaceMessageSender messageSender;
      
      public CashlessInit(MDBinterfaceMessageSender messageSender) {
          this.messageSender = messageSender;
      }

      public BoolResult Init() {
        BoolResult result = messageSender.Request_CASHLESS_Setup();
        if(!result.Ok) return BoolResult.Error("Setup: "+ result.Message);

        result = messageSender.Request_CASHLESS_Config();
        if (!result.Ok) return BoolResult.Error("Config: "+ result.Message);

        result = messageSender.Request_CASHLESS_Deactivate();
        if (!result.Ok) return BoolResult.Error("Coin Acceptor Acceptance Disable: "+ result.Message);

        return BoolResult.NewOk ("Init Successful");
      }
      
  }
}
