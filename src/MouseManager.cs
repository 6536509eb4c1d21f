using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle total mouse functionality
/// </summary>
public class MouseManager : SingletonBase<MouseManager>
{
    [Header("Masking Area")]
    [SerializeField] private GameObject m_MaskingObject;

    [Header("Settings")]
    [SerializeField] private float m_MaskingObjectDamping;

    [Header("Carrying Area")]
    [Header("References")]
    [SerializeField] private Camera m_MainCamera;

    [Header("General Settings")]
    [SerializeField] private float m_CarryingRatio;
    [SerializeField] private LayerMask m_InteractionLayerMask;
    [SerializeField] private GameObject m_CarryingObject;

    private Dictionary<Collider2D, GameObject> m_InteractiveObjects = new Dictionary<Collider2D, GameObject>();
    private List<CharacterHandler> m_Characters = new List<CharacterHandler>();

    [Header("Range Settings")]
    [SerializeField] private float m_CarryingRange;
    [SerializeField] private Transform m_CarryHoldTransform;

    #region Initialization
    private void Start()
    {
        InitializeMouseManager();
    }

    /// <summary>
    /// Get dependencies
    /// </summary>
    private void InitializeMouseManager()
    {
        m_Characters = SingletonBase<PlayerController>.Instance.Characters;
    }
    #endregion

    private void Update()
    {
        // The mask follows the mouse every frame, whether or not anything is being carried.
        SetMaskingObjectPos();

        if (Input.GetMouseButtonDown(0))
        {
            SendRaycast();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button drops whatever is being carried.
            ResetDatas();
        }

        CarryObject();
    }

    /// <summary>
    /// Function to set position of the masking object to the players spash screen position
    /// </summary>
    private void SetMaskingObjectPos()
    {
        Vector3 dynamicPos = DetermineMaskingObjectPos();
        dynamicPos.z = 0;

        // Smoothing factor m_MaskingObjectDamping times deltaTime; for example 5 × 0.02 moves 10%
        // of the remaining distance each frame.
        m_MaskingObject.transform.position = Vector3.Lerp(m_MaskingObject.transform.position,
        dynamicPos, m_MaskingObjectDamping * Time.deltaTime);
    }

    /// <summary>
    /// Function to determine masking object pos
    /// </summary>
    private Vector3 DetermineMaskingObjectPos()
    {
        Vector3 mousePos = Input.mousePosition;
        float x = Screen.width / 2f;
        float xOffset = mousePos.x - x;
        // Mirrors the mouse horizontally around the screen centre: with width 1920 and mouse x
        // 1500, the offset is 540, giving x 420. Vertical position is kept.
        Vector3 screenPos = new Vector3(x - xOffset, mousePos.y, mousePos.z);
        return m_MainCamera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// Function to send a ray to the environment and cach the hitted object
    /// </summary>
    private void SendRaycast()
    {
        // A point query at the hold transform, so only an interactive collider under that point
        // can be picked.
        RaycastHit2D hit = Physics2D.Raycast(m_CarryHoldTransform.position, Vector2.zero,
        Mathf.Infinity, m_InteractionLayerMask);

        if (hit.collider == null) return;

        // Each collider is cached once; clicking it again does not add a duplicate key.
        if (!m_InteractiveObjects.ContainsKey(hit.collider))
        {
            m_InteractiveObjects.Add(hit.collider, hit.collider.gameObject);
        }
        m_CarryingObject = hit.collider.gameObject;
    }

    /// <summary>
    /// Function to carry the cached object within a certain range
    /// </summary>
    private void CarryObject()
    {
        if (m_CarryingObject == null) return;

        // The object is pulled only while it stays within m_CarryingRange of at least one
        // character; otherwise it stays put but remains selected.
        if (!IsInRange(m_CarryingObject.transform.position)) return;
        Debug.Log("asd");

        Vector3 targetPos = m_CarryHoldTransform.position;
        // z is fixed at 0 so the carried object stays on the 2D plane.
        targetPos.z = 0;
        m_CarryingObject.transform.position = Vector3.Lerp(m_CarryingObject.transform.position,
        targetPos, m_CarryingRatio * Time.deltaTime);
    }

    /// <summary>
    /// Function to determine if the carrying object in within a range or not
    /// </summary>
    /// <param name="_objectPos"></param>
    /// <returns></returns>
    private bool IsInRange(Vector3 _objectPos)
    {
        for (int i = 0; i < m_Characters.Count; i++)
        {
            // Any character counts, not only the one currently controlled.
            if (Vector3.Distance(_objectPos, m_Characters[i].gameObject.transform.position) <= m_CarryingRange)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Function to reset datas that 
    /// </summary>
    private void ResetDatas()
    {
        m_CarryingObject = null;
    }
}
