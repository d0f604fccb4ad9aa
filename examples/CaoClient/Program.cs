// Does the engine's part: creates the provider's controller, connects it, adds an extension and
// runs one command through Execute or one @ variable, then prints what comes back.
// Usage: CaoClient.exe "<controller option>" "<extension option>" <command> [argument...]
//        CaoClient.exe "<controller option>" "<extension option>" @Name "<variable option>" [value]
// An argument written int:5, bool:true or hex:0a0b goes as an int, a bool or bytes.
using System;
using System.Collections;
using System.Linq;
using CaoProv.PELVITIA.SYNOTO;

namespace CaoClient
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: CaoClient \"<controller option>\" \"<extension option>\" <command> [argument...]");
                return 2;
            }
            try
            {
                var controller = new CaoManagedProvController();
                controller.Connect("CaoClient", args[0]);
                var extension = controller.AddExtension("Extension", args[1]);
                string command = args[2];
                object[] arguments = args.Skip(3).Select(Parse).ToArray();
                if (command.StartsWith("@"))
                {
                    var variable = extension.AddVariable(command, arguments.Length > 0 ? (string)arguments[0] : "");
                    if (arguments.Length > 1)
                        variable.Value = arguments[1];
                    else
                        Print(variable.Value);
                }
                else
                {
                    Print(extension.Execute(command, arguments.Length == 1 ? arguments[0] : arguments));
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0}: {1}", ex.GetType().FullName, ex.Message);
                return 1;
            }
        }

        private static object Parse(string argument)
        {
            if (argument.StartsWith("int:"))
                return int.Parse(argument.Substring(4));
            if (argument.StartsWith("bool:"))
                return bool.Parse(argument.Substring(5));
            if (argument.StartsWith("hex:"))
            {
                string hex = argument.Substring(4);
                return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            }
            return argument;
        }

        private static void Print(object value)
        {
            if (value is IEnumerable && !(value is string))
            {
                foreach (object element in (IEnumerable)value)
                    Print(element);
            }
            else if (value != null)
            {
                Console.WriteLine(value);
            }
        }
    }
}
