using System.Diagnostics; //For StackTrace and StackFrame
using System.Reflection; //For getting method info

static class __FUNCTION_ 
{
    public static string _
    {
        get
        {
            // Skips GetMethodName and this getter, so the result is the name of the method that
            // read _.
            return GetMethodName(2);
        }
    }

    /// <summary>
    /// The calling method's name behind a circled A, the mark of a log line that flags a fault.
    /// </summary>
    public static string circle_A
    {
        get
        {
            return "\u24B6 " + GetMethodName(2);
        }
    }

    public static string GetMethodName(int skipFrames)
    {
        StackFrame stackFrame = new StackFrame(skipFrames); //Get calling method name
        MethodBase methodInfo = stackFrame.GetMethod();
        return methodInfo.Name;
    }
}
