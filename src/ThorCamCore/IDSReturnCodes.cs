using System.Collections.Generic;
using System.Text;
using uc480.Defines;

// Messages for the status codes that the second camera family's calls return: a short text for the user and a
// longer one with the code for the log. Codes without their own text get one made from the name.
namespace Thorlabs.TELDEVIA.ThorCamCore
{
    public static class IDSReturnCodes
    {
        private static readonly Dictionary<string, string> publicMessages = new Dictionary<string, string>
        {
            { "SUCCESS", "The operation succeeded." },
            { "NOSUCCESS", "The operation did not succeed." },
            { "INVALIDHANDLE", "The camera is not open." },
            { "INVALIDPARAMETER", "A value is outside its allowed range." },
            { "OUTOFRANGEFOREXPOSURE", "The exposure time is outside the range the camera allows." },
            { "OUTOFRANGEFOREXPOSURESETTING", "The exposure time is outside the range the camera allows." },
            { "FEATUREUNAVAILABLE", "The camera does not offer this feature." },
            { "CAPTURERUNNING", "The camera is capturing; stop the capture first." },
        };

        public static string GetPublicMessage(Status status)
        {
            string name = Key(status);
            return publicMessages.TryGetValue(name, out string message) ? message : Words(status.ToString()) + ".";
        }

        public static string GetPrivateMessage(Status status)
        {
            return "Camera call returned " + status + " (code " + (int)status + "): " + GetPublicMessage(status);
        }

        private static string Key(Status status) => status.ToString().Replace("_", string.Empty).ToUpperInvariant();

        // "OutOfRange" and "OUT_OF_RANGE" both become "Out of range".
        private static string Words(string name)
        {
            var text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    text.Append(' ');
                    continue;
                }
                if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
                {
                    text.Append(' ');
                }
                text.Append(text.Length == 0 ? char.ToUpperInvariant(c) : char.ToLowerInvariant(c));
            }
            return text.ToString();
        }
    }
}
