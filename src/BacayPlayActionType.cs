public enum BacayPlayActionType
{
    SukhanCall = 1
}
