/*
 * Holds one pet's fixed data and keeps its locked flag in PlayerPrefs under the pet's Id, where 1
 * means locked and 0 means unlocked.
 */
using UnityEngine;

public class Pet {

    public string Id { get; private set; }
    public string Name { get; private set; }
    public bool IsLocked { get; private set; }
    public int Cost { get; private set; }
    public PetType PetType { get; private set; }

    public Pet(
        string id,
        string name,
        PetType petType,
        bool isLockedDefault,
        int cost) {
        Id = id;
        Name = name;
        PetType = petType;
        // A value already stored under Id wins over isLockedDefault, and any stored value other
        // than 1 reads as unlocked.
        IsLocked = (PlayerPrefs.GetInt(Id, isLockedDefault ? 1 : 0) == 1);
        Cost = cost;
    }

    public void Unlock() {
        IsLocked = false;
        PlayerPrefs.SetInt(Id, 0);
        PlayerPrefs.Save();
    }
}
