// Replaces IMessageReporter and MessageTypeHint of the camera maker's
// Thorlabs.TELDEVIA.CoreInterfaces library. The program hands in the implementation.
namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    public interface IMessageReporter
    {
        void ReportMessage(string message);

        void ReportMessage(string message, string details);

        void ReportMessage(string message, string details, MessageTypeHint hint);
    }

    /// <summary>
    /// How serious a reported message is. The callers name each kind in several ways; the names
    /// of one kind share its value.
    /// </summary>
    public enum MessageTypeHint
    {
        None = 0,
        Other = None,

        Information = 1,
        MTH_INFO = Information,
        MTH_INFORMATION = Information,
        General = Information,
        whatHappenedToAndNextSteps = Information,

        Debug = 2,
        Function = Debug,
        AdviseAdminAndDeveloper = Debug,

        // Messages for the user, whose details are for the log.
        UserInformation = 3,
        DetailsInLogFile = 4,

        Warning = 5,
        WARNING = Warning,
        WarningMessage = Warning,
        ExclamationMsg = Warning,
        ExclamationCircle = Warning,
        UnsupportedOperation = Warning,

        Error = 6,
        ERROR = Error,
        MTH_ERROR = Error,
        ErrorMessage = Error,
        msgErr = Error,
        actualError = Error,
        Failure = Error,
        OperationalFailure = Error,
        ApplicationLevelIssue = Error,
        ImproperUseOfSDKOrHardwareProblem = Error,
        CombinationBugSDKMisusePrerequisiteProblem = Error,

        Exception = 7,
        MTH_EXCEPTION = Exception,
        ExceptionCaught = Exception,
        ExceptionError = Exception,

        Critical = 8,
        CRITICAL = Critical,
        Fatal = Critical,
    }
}
