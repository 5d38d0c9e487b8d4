/*
 * Lazily created holder that gives shared access to one pair of incoming and outgoing message
 * services through Instance.
 */
namespace obsaTec.Services
{
    public class SMSTextService
    {
        static SMSTextService instance;

        public static SMSTextService Instance
        {
            get
            {
                // The constructor stores itself in instance, so the object created here is what
                // the getter then returns.
                if (instance == null)
                    new SMSTextService();

                return instance;
            }
        }

        public IncomingMessageService Incoming { get; set; }
        public OutcomingMessageService Outcoming { get; set; }

        private SMSTextService()
        {
            instance = this;

            Incoming = new IncomingMessageService();
            Outcoming = new OutcomingMessageService();
        }
    }
}
