/*
 * Debug panel for choosing the player's four-slot weapon loadout. LateUpdate flips the panel with
 * keyToggle and keeps Time.timeScale at 0.001 while the panel is shown. OnGUI draws the panel only
 * while it is shown. Each button edits CombatDirector's loadout, sends it back through
 * SetWeaponLoadout and switches the player's character to the chosen weapon by name.
 */
using System;
using UnityEngine;

public class DebugWeaponConfig : MonoBehaviour
{
    public Weapon[] availableWeapons;
    public string keyToggle = "tab";
    public bool hideInitially = true;

    void Start()
    {
        // hideInitially overrides the field's starting value, so with the default of true the
        // panel starts hidden.
        show = !hideInitially;
    }

    bool show = true;
    bool paused;
    void LateUpdate()
    {
        // Input.GetKeyDown with a string takes a key name, such as "tab".
        if (Input.GetKeyDown(keyToggle))
        {
            show = !show;
        }

        if (show)
        {
            // Reapplied every frame while the panel is shown, which holds the game nearly paused.
            Time.timeScale = 0.001f;
            paused = true;
        }
        else if (paused)
        {
            // Hiding the panel, by key or button, gives the game its time back.
            Time.timeScale = 1f;
            paused = false;
        }
    }

    void OnGUI()
    {
        if (!show)
            return;

        GUILayout.BeginHorizontal();
        // The flexible space before the box pushes the panel to the right edge of the screen.
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical("box");
        {
            GUILayout.BeginVertical("box");
            GUILayout.BeginVertical("box");
            GUILayout.Label("Debug Weapon Config:");

            GUILayout.Label("Easiest to set everything to \"none\" on a new config");

            var loadout = MonoSingleton<CombatDirector>.use.weaponLoadout;
            
            // Clears all four slots and switches the character to "None" without saving.
            if (GUILayout.Button("Set All to None"))
            {
                loadout.slot1 = Weapon.None;
                loadout.slot2 = Weapon.None;
                loadout.slot3 = Weapon.None;
                loadout.slot4 = Weapon.None;
                MonoSingleton<CombatDirector>.use.SetWeaponLoadout(loadout);
                MonoSingleton<CombatDirector>.use.player.character.ChangeToWeapon("None");
            }

            // Slots are zero-indexed in the loop and shown from 1, so x 0 appears as Slot: 1.
            for (int x = 0; x < 4; x++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Slot: " + (x + 1), GUILayout.Width(100));
                Weapon holdingWeapon = loadout.GetWeaponForSlotZeroIndex(x);
                GUILayout.Label(holdingWeapon.ToString().ToUpper(), GUILayout.Width(100));

                foreach (var weaponType in availableWeapons)
                {
                    // GUI.enabled is reset before each button, so one disabled weapon doesn't grey
                    // out the rest of the row.
                    GUI.enabled = true;
                    // A weapon already held in some slot gets a disabled button, so no weapon can
                    // fill two slots. None stays selectable for every slot.
                    if (weaponType != Weapon.None && loadout.Contains(weaponType))
                    {
                        GUI.enabled = false;
                    }

                    if (GUILayout.Button(weaponType.ToString()))
                    {
                        loadout.SetWeaponForSlotZeroIndex(x, weaponType);
                        MonoSingleton<CombatDirector>.use.SetWeaponLoadout(loadout);
                        MonoSingleton<CombatDirector>.use.player.character.ChangeToWeapon(weaponType.ToString());
                        // Only these slot buttons save the loadout, and only when a SaveManager
                        // exists.
                        if (MonoSingleton<SaveManager>.exists)
                        {
                            MonoSingleton<SaveManager>.use.SaveWeaponLoadout(loadout);
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }

            if (GUILayout.Button("Remove Saved Layout"))
            {
                // Writes "none" under the _debugWeaponLoad key, then puts Sword, Club, Spear and
                // Knife in slots 1 to 4 and equips the Sword.
                PlayerPrefs.SetString("_debugWeaponLoad", "none");
                WeaponLoadout defaultLoadout = new WeaponLoadout();
                defaultLoadout.slot1 = Weapon.Sword;
                defaultLoadout.slot2 = Weapon.Club;
                defaultLoadout.slot3 = Weapon.Spear;
                defaultLoadout.slot4 = Weapon.Knife;
                MonoSingleton<CombatDirector>.use.SetWeaponLoadout(defaultLoadout);
                MonoSingleton<CombatDirector>.use.player.character.ChangeToWeapon(Weapon.Sword.ToString());
                // Hiding the panel lets the next LateUpdate set the time scale back to 1.
                show = false;
            }

            GUILayout.Space(10);


            if (GUILayout.Button("Close (press W to reopen"))
            {
                show = false;
            }
            GUILayout.EndVertical();
            GUILayout.EndVertical();
        }
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
