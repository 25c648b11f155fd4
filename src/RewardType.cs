public enum RewardType
{
    None,
    RandomVisitors
}
