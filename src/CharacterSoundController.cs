using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Class to handle all the sound effects of the player
/// </summary>
public class CharacterSoundController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform m_PlayerLegTransform;
    [SerializeField] private List<AudioClip> m_GroundSounds = new List<AudioClip>();
    [SerializeField] private AudioSource m_CharacterAudioSource;
    [SerializeField] private Tilemap m_GroundTileMap;

    [Header("Settings")]
    [SerializeField] private LayerMask m_GroundLayer;

    #region Initialization
    private void Awake()
    {
        InitializeCharacterSoundController();
    }

    private void InitializeCharacterSoundController()
    {

    }
    #endregion

    /// <summary>
    /// Function to send a ray to the ground
    /// </summary>
    public void SendRayToGround()
    {
        // A zero direction makes this a point query at the leg position, returning the
        // ground-layer collider under the feet.
        RaycastHit2D hit = Physics2D.Raycast(m_PlayerLegTransform.position, Vector2.zero, Mathf.Infinity, m_GroundLayer);
        Vector3 worldHit = hit.point;
        // The hit point is converted to a tilemap cell, so footsteps depend on the tile under the
        // leg, not the collider shape. A missed ray has no hit point, so it reads no tile.
        Vector3Int hitPos = m_GroundTileMap.WorldToCell(worldHit);
        TileBase thisTile = hit.collider != null ? m_GroundTileMap.GetTile(hitPos) : null;

        // The tile's asset name decides the sound, so renaming tile assets changes which clip
        // plays; a cell without a tile gives GroundType.None.
        m_CharacterAudioSource.PlayOneShot(GetClipByGround(ClassifyGroundType(thisTile != null ? thisTile.name : null)));
    }

    /// <summary>
    /// Function to determine which type of tile you hit
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    private GroundType ClassifyGroundType(string _name)
    {
        // Only these exact names are recognised; any other tile name falls through to
        // GroundType.None.
        switch (_name)
        {
            case "Ground_Stone_0":
                {
                    return GroundType.Stone;
                }
            case "Ground_Stone_1":
                {
                    return GroundType.Stone;
                }
            case "Ground_Stone_2":
                {
                    return GroundType.Stone;
                }
            case "Ground_Wood_0":
                {
                    return GroundType.Wood;
                }
            case "Ground_Wood_1":
                {
                    return GroundType.Wood;
                }
            case "Ground_Wood_2":
                {
                    return GroundType.Wood;
                }
            default:
                {
                    return GroundType.None;
                }
        }
    }

    /// <summary>
    /// Getter function to retrieve a sound clip based on the ground 
    /// </summary>
    /// <param name="_groundType"></param>
    /// <returns></returns>
    private AudioClip GetClipByGround(GroundType _groundType)
    {
        // The list is indexed by the enum's integer value, so its order must follow GroundType,
        // and it needs an entry for every value, None included.
        return m_GroundSounds[(int)_groundType];
    }
}
