/*
 * Displays a single team member by passing the given profile straight to the assigned
 * HeroInterface, which does the drawing; heroInterface must be assigned before SetData is called.
 */
using UnityEngine;
using System.Security;

public class TeamHero : BanditsBehaviour
{

    /*********************************************
    * Variables
    *******************************************/
    #region public variables
    public HeroInterface heroInterface;

    #endregion //public variables

    #region protected variables

    #endregion //protected variables

    #region private variables

    #endregion //private variables

    /*********************************************
    * Functions
    *******************************************/
    #region public methods
    #region built in

    #endregion //built in

    public void SetData(HeroProfile heroProfile)
    {
        heroInterface.SetData(heroProfile);
    }
    #endregion //public methods
}
