// Stand-in for the application (PBS.exe) and for the application server
// (obtavel.APS.Host.WS.exe) that make-updates.sh packs: a program that runs until it is stopped.
using System.Threading;

internal static class StandIn
{
    private static void Main()
    {
        Thread.Sleep(Timeout.Infinite);
    }
}
