/*
 * Initialises the bill validator with a single setup request through the shared message sender; a
 * failure comes back with a "Setup: " prefix so callers see which step failed.
 */
namespace MDBinterfaceBusiness
{
    public class BillValidatorInit{
        MDBinterfaceMessageSender messageSender;
        
        public BillValidatorInit(MDBinterfaceMessageSender messageSender) {
            this.messageSender = messageSender;
        }
        
        public BoolResult Init(){
          BoolResult result = messageSender.Request_BILLVALIDATOR_Setup();
          if(!result.Ok) return BoolResult.Error("Setup: "+ result.Message);
          return BoolResult.NewOk ("Init Successful");          
      
        }     
    }
}
