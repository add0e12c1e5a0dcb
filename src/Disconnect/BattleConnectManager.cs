namespace Disconnect
{
    public static class BattleConnectManager
    {
        /// <summary>Whether this client is the battle room's master client.</summary>
        public static bool IsMasterClient
        {
            get { return PhotonNetwork.isMasterClient; }
        }
    }
}
