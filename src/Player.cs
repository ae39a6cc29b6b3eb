/*
 * Party holder for the player character: it spawns companion objects under the container, keeps
 * them in the characters list and looks them up by profile name. Save loading uses AddCompanion
 * for companions not yet in the party and LoadHabilities for ones already there.
 */
using UnityEngine;

public class Player : Character
{
    private static Player instance;

    public static Player MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Player>();
            }
            return instance;
        }
    }

    public void AddCompanion(GameObject character, CompanionData companionData)
    {
        // New companions start at the player's local position, take their saved health and
        // overdrive, and are left disabled.
        GameObject newComp = GameTools.MyInstance.InstantiateObject(character, gameObject.transform.localPosition, container.transform);
        newComp.GetComponent<HealthManager>().MyCurrentHealth = companionData.MyHealth;
        newComp.GetComponent<OverdriveManager>().MyCurrentOverdrive = companionData.MyOverdrive;
        LoadHabilities(newComp, companionData);
        newComp.GetComponent<Companion>().SetEnabled(false);
        
        characters.Add(newComp);
    }

    
    public void LoadHabilities(GameObject worldCompanion, CompanionData companionData){
        foreach (var item in companionData.MyHabilities)
        {
            // Only habilities the companion lacks are added, so loading twice does not duplicate
            // them. The base object is found by name in GameData.totalHabilities.
            if(!worldCompanion.GetComponent<Companion>().HasHability(item.MyName)){
                GameObject habilityBaseInfo = System.Array.Find(GameData.MyInstance.totalHabilities, x => x.GetComponent<UIHability>().info.MyName == item.MyName);
                worldCompanion.GetComponent<Companion>().AddHability(habilityBaseInfo);
            }
        }
    }

    public override void AddCharacters()
    {
        foreach (var item in InitialCharactersPf)
        {
            GameObject newCompanion = GameTools.MyInstance.InstantiateObject(item, gameObject.transform.localPosition, container.transform);
            newCompanion.GetComponent<Companion>().SetEnabled(false);
            characters.Add(newCompanion);
        }
    }

    public bool HasCompanion(string name){
        bool res = false;
        for (int i = 0; i < characters.Count; i++)
        {
            if(characters[i].GetComponent<Companion>().profile.myName == name){
                res = true;
            }
        }
        return res;
    }

    public Companion GetCompanion(string name){
        // Callers must check HasCompanion first, as LoadScript does. For an unknown name, Find
        // returns null and the GetComponent call throws.
        return characters.Find(x => x.GetComponent<Companion>().profile.myName == name).GetComponent<Companion>();
    }
}
