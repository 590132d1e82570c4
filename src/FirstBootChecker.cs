/*
 * Keeps one instance across scene loads and destroys later copies. FirstBoot is set true in Start
 * and cleared by BaseCampController.Awake.
 */
using UnityEngine;

public class FirstBootChecker : MonoBehaviour
{
    private static FirstBootChecker instance;

    public static bool FirstBoot;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        FirstBoot = true;
    }
}
