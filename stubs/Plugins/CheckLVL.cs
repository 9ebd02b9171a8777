// Stand-in for CheckLVL, the game's wrapper over Android's License Verification Library (licence
// server, not rebuilt): it always refuses. StartChecking answers at once, synchronously, as not
// licensed through licenseCheckedFailed; nothing ever makes the state licensed.
using System;
using UnityEngine;

public enum eLicenseState
{
    notInitialize,
    licensed,
    nonLicensed
}

public class CheckLVL
{
    public static CheckLVL INSTANCE = new CheckLVL();
    public static bool isChecking = false;

    // Static rather than on INSTANCE, so a new process starts unchecked again.
    private static eLicenseState s_state = eLicenseState.notInitialize;

#pragma warning disable 0067 // never raised: the check never succeeds
    public static event Action<string> licenseCheckedSuccessfulEvent;
#pragma warning restore 0067
    public static event Action<string> licenseCheckedFailed;

    public eLicenseState GetLicenseState()
    {
        return s_state;
    }

    public void StartChecking()
    {
        Debug.Log("CheckLVL: checking the licence (no licence server here: not licensed)");
        isChecking = true;
        s_state = eLicenseState.nonLicensed;
        // Cleared before the event: the game's handler starts the check again when it is not running.
        isChecking = false;
        licenseCheckedFailed?.Invoke("NOT_LICENSED");
    }
}
