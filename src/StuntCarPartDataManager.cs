/// <summary>
/// Which chassis sizes (small compact, medium sports, large utility) the stunts' challenges allow,
/// from the stunt data.
/// </summary>
public static class StuntCarPartDataManager
{
    /// <summary>
    /// False, allowing every size, when no stunt is played in the scene.
    /// </summary>
    public static bool IsChassisTypeAllowed(string scene, int stage, out bool noSmall, out bool noMedium, out bool noLarge)
    {
        noSmall = noMedium = noLarge = false;
        for (int stunt = 0; stunt < StuntDataManager.GetTotalNumberOfStunts(); stunt++)
        {
            if (StuntDataManager.GetScene(stunt) == scene)
            {
                string forbidden = StuntDataManager.GetForbiddenChassis(stunt, stage);
                noSmall = forbidden.Contains("S");
                noMedium = forbidden.Contains("M");
                noLarge = forbidden.Contains("L");
                return true;
            }
        }
        return false;
    }
}
