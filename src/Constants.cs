/*
 * Static helpers over PlayerPrefs for the sound and music flags and the cash and medipack totals.
 * The flags are inverted: a stored 0, or a missing key, means on, and any other value means off.
 * Both totals add a signed delta and never store less than zero.
 */
using UnityEngine;

public static class Constants {
	
    public static bool isSoundOn()
    {
        // The missing-key default of 0 reads as on, so sound starts enabled, and setSound(1) turns
        // it off.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            return true;
        }
        return false;
    }
    public static bool isMusicOn()
    {
        if (PlayerPrefs.GetInt("music", 0) == 0)
        {
            return true;
        }
        return false;
    }
    public static void setMusic(int val)
    {
        PlayerPrefs.SetInt("music", val);
    }
    public static void setSound(int val)
    {
        PlayerPrefs.SetInt("sound", val);     
    }
    #region Total Cash
    public static void SetTotalCash(int newCash)
    {
        int oldCash = GetTotalCash();
        oldCash += newCash;
        // For example, 10000 plus -15000 gives -5000, so 0 is stored.
        if (oldCash < 0)
        {
            oldCash = 0;
        }            
        PlayerPrefs.SetInt("TotalCash",oldCash);
    }
    public static int GetTotalCash()
    {
       return PlayerPrefs.GetInt("TotalCash",0);
    }
    #endregion
    #region MediPack
    public static void SetTotalMediPack(int newMediPack)
    {
        int oldMediPack = GetTotalMediPack();
        oldMediPack += newMediPack;
        if (oldMediPack < 0)
        {
            oldMediPack = 0;
        }
        PlayerPrefs.SetInt("TotalMediPack",oldMediPack);
    }
    public static int GetTotalMediPack()
    {
        return PlayerPrefs.GetInt("TotalMediPack",0);
    }
    #endregion

}
