public enum NpcType
{
    Officer,
    Citizen,
    Secretary
}
