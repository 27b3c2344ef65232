namespace Auto
{
    /// <summary>
    /// Change types for Player.ChangeSpeed.
    /// </summary>
    public static class PlayerState
    {
        public const int Idle = 3;
    }
}
