/*
 * Entry point: initializes ExeCOMServer with CaoManagedProvController as the served type, then
 * runs it.
 */
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO
{
    class Program
    {
        static void Main(string[] args)
        {
            ExeCOMServer.Initialize(typeof(CaoManagedProvController));
            ExeCOMServer.Instance.Run();
        }
    }
}
