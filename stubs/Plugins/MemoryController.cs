// Stand-in for the iOS memory-warning plug-in (MemoryController): forwards the host loop's memory warning.
public static class MemoryController
{
    public static event System.Action EventReceivedMemoryWarning
    {
        add { UnityEngine.Host.MemoryWarning += value; }
        remove { UnityEngine.Host.MemoryWarning -= value; }
    }
}
