/*
 * Holds scene references to six on-screen touch zones, their sprites and two tint colors, and
 * exposes the single scene instance through Instance(), which searches the scene only while
 * nothing is cached.
 */
using UnityEngine;

public class IPhoneInputWrapper : MonoBehaviour {
    static IPhoneInputWrapper instance;
    public TouchZone touch_zone_left;
    public tk2dSprite sprite_left;
    public TouchZone touch_zone_right;
    public tk2dSprite sprite_right;
    public TouchZone touch_zone_staff;
    public tk2dSprite sprite_staff;
    public TouchZone touch_zone_tail;
    public tk2dSprite sprite_tail;
    public TouchZone touch_zone_jump;
    public tk2dSprite sprite_jump;
    public TouchZone touch_zone_crouch;
    public tk2dSprite sprite_crouch;
    

    public Color selectionColor = Color.white;
    public Color defaultColor = Color.white;

    /// <summary>
    /// Returns null if no instance is in the scene, and searches again on the next call in that
    /// case.
    /// </summary>
    public static IPhoneInputWrapper Instance()
    {
        if (instance != null)
            return instance;
        instance = FindObjectOfType(typeof(IPhoneInputWrapper)) as IPhoneInputWrapper;
        return instance;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
