// Stand-in for the provider framework that the engine's vendor ships: the out-of-process server
// part. There is no COM here, so registration prints what it stands for, and the server runs
// until standard input closes.
using System;
using System.Runtime.InteropServices;

namespace ORiN2.ManagedCaoProvBase
{
    public abstract class CaoManagedProvOutprocessControllerBase : CaoManagedProvControllerBase
    {
        public static void RegasmRegisterLocalServer(Type type, string progId, string description)
        {
            Console.WriteLine("Register LocalServer32: CLSID {{{0}}} ProgId {1} \"{2}\" -> {3}",
                type.GUID, progId, description, type.Assembly.Location);
        }

        public static void RegasmUnregisterLocalServer(Type type)
        {
            Console.WriteLine("Unregister LocalServer32: CLSID {{{0}}} -> {1}", type.GUID, type.Assembly.Location);
        }
    }

    public class ExeCOMServer
    {
        private readonly Type _controllerType;

        private ExeCOMServer(Type controllerType)
        {
            _controllerType = controllerType;
        }

        public static ExeCOMServer Instance { get; private set; }

        public static void Initialize(Type controllerType)
        {
            Instance = new ExeCOMServer(controllerType);
        }

        public void Run()
        {
            Console.WriteLine("Serving {0} (CLSID {{{1}}}); close standard input to stop.", _controllerType.FullName, _controllerType.GUID);
            while (Console.In.ReadLine() != null)
            {
            }
        }
    }

    public static class ManagedCaoProvUtility
    {
        /// <summary>A decimal leaves as the COM currency value; anything else is unchanged.</summary>
        public static object ConvertDecimalToCy(object value)
        {
            return value is decimal ? new CurrencyWrapper((decimal)value) : value;
        }
    }
}

namespace CAOPROVLib
{
    /// <summary>The COM event source that the controller names; it has no members here.</summary>
    public interface _ICaoProvControllerEvents
    {
    }
}
