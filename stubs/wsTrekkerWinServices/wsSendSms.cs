// Stand-in for the mail/SMS service of the program's web-service server: the schedules of a form
// come from the store.
using System.Data;

namespace wsTrekkerWinServices
{
    public class wsSendSms
    {
        /// <summary>
        /// The mail/SMS schedules of a form for the given flag ('F': a form's schedules).
        /// </summary>
        public DataSet wsGetMailSMSScheduleDetails(char flag, long formID, string partyIDs)
        {
            return Store.Result("MailSMSSchedule", Store.Find("MailSMSSchedule", "Flag", flag.ToString(), "FKFormID", formID));
        }
    }
}
