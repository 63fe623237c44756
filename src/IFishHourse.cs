using JallaRa;

/// <summary>
/// The aquarium fish-house window as its fish cards see it.
/// </summary>
public interface IFishHourse
{
    void FishEnwater(RewardItemElem item);
    void FishReUse(RewardItemElem item);
    void FishSend(uint id);
}
