// Stand-in for the GMHZ ad service: no real ads; ShowNow prints that an ad would show.
using UnityEngine;

public class GMHZ_Show : MonoBehaviour
{
    public static GMHZ_Show Instance;
    public bool show_on_timer;

    void Awake()
    {
        Instance = this;
    }

    public void ShowNow()
    {
        System.Console.WriteLine("An ad would show now");
    }
}
