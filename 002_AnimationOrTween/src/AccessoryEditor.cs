/*
 * Drives an accessory-equip screen as a coroutine state machine. Initialize saves the ID of the
 * character's current accessory and sets the start state. RunCoroutine then loads the accessory UI
 * and, on each frame, handles the back, eject and selection input until the state returns to NONE.
 * Callers poll IsEnd and then call IsChange, which compares the saved ID with the character's
 * accessory now and records any change in temp user data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccessoryEditor : BaseMonoBehaviour
{
    //=========================================================================
    // public.
    public class InitializeInfo
    {
        public UICommonTopLeft m_CommonTopLeft = null;

        public UIAccessory m_Accessory = null;

        public UserDataStructures.Character m_Character = null;
    }

    /// <summary>
    /// This also returns true before Initialize has run, because the state starts at NONE.
    /// </summary>
    public bool IsEnd()
    {
        return ( m_eState == eState.NONE );
    }

    /// <summary>
    /// Returns false only for a null argument. Otherwise it saves the equipped accessory ID so that
    /// IsChange can detect edits later, and it must run before RunCoroutine reads m_Initialize.
    /// </summary>
    public bool Initialize( InitializeInfo initialize )
    {
        if( initialize == null ) {
            return false;
        }

        m_Initialize = initialize;

        m_eState = eState.ACCESSORY_EQUIP_START;

        var accessory = initialize.m_Character.GetAccessory();

        // If no accessory is equipped, the saved ID keeps its earlier value: 0 for a new editor,
        // which matches the 0 that IsChange uses for none.
        if( accessory != null ) {
            m_Accessory.m_iAccessoryID = accessory.m_Accessory.AccessoryID;
        }

        return true;
    }

    public class AccessoryInfo
    {
        public int m_iAccessoryID = 0;
    }

    //=========================================================================
    // protected.
    protected InitializeInfo m_Initialize = null;

    protected enum eState
    {
        NONE,
        ACCESSORY_EQUIP_START,
        ACCESSORY_EQUIP,
        ACCESSORY_EQUIP_END,
    }

    protected eState m_eState = eState.NONE;

    protected AccessoryInfo m_Accessory = new AccessoryInfo();

    protected override IEnumerator RunCoroutine()
    {
        while( true ) {
            // The back button is read once per frame, before the switch, so every state sees the
            // same result.
            bool bBack = m_Initialize.m_CommonTopLeft.IsClickBackButton();

            switch( m_eState ) {
                case eState.ACCESSORY_EQUIP_START:
                    {
                        // Input is handled only after the UI has finished loading the character.
                        yield return StartCoroutine( m_Initialize.m_Accessory.SetCharacter( m_Initialize.m_Character ) );
                        m_Initialize.m_Accessory.SetIn( false );

                        m_eState = eState.ACCESSORY_EQUIP;
                    }
                    break;
                case eState.ACCESSORY_EQUIP:
                    {
                        // Back takes priority over eject and selection within the same frame.
                        if( bBack ) {
                            m_eState = eState.ACCESSORY_EQUIP_END;

                        } else if( m_Initialize.m_Accessory.IsClickEjectButton() ) {
                            
                            m_Initialize.m_Accessory.Eject();

                        } else {
                            var selected = m_Initialize.m_Accessory.GetSelected();

                            if( selected != null ) {
                                // Input is blocked until equipping finishes, and the loop resumes
                                // on the next frame.
                                yield return StartCoroutine( m_Initialize.m_Accessory.Equipment( selected.m_Accessory ) );
                            }
                        }
                    }
                    break;
                // This extra state adds one frame before IsEnd reports true.
                case eState.ACCESSORY_EQUIP_END:
                    {
                        m_eState = eState.NONE;
                    }
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Example: the saved ID is 5 and nothing is equipped now, so the current ID is 0. The IDs
    /// differ, so the character ID and 0 go into temp data and the method returns true.
    /// </summary>
    public bool IsChange()
    {
        if( m_Initialize.m_Character == null ) {
            return false;
        }

        int iAccessoryID = 0;

        var accessory = m_Initialize.m_Character.GetAccessory();

        if( accessory != null ) {
            iAccessoryID = accessory.m_Accessory.AccessoryID;
        }

        if( m_Accessory.m_iAccessoryID == iAccessoryID ) {
            return false;
        }

        UserDataManager.GetTemp().m_iCharacterID = m_Initialize.m_Character.m_Character.charaID;
        UserDataManager.GetTemp().m_iAccessoryID = iAccessoryID;
        
        return true;
    }
}
