/// <summary>
/// Byte-backed request types. No member has value 1: none is 0, then pictureRecived is 2.
/// </summary>
public enum TypeRequest : byte
{
    none = 0,
    pictureRecived = 2,
    balance = 3,
    pictureChange = 4,
    picturePublish = 5,
    unlimLife = 6,
    life = 7,
    starChestCollect = 8,
    slotMachine = 9,
    crownRushLevel = 10,
    treasureChestLevel = 11,
    hillClimbData = 12
}
