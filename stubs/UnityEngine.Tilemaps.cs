// Stand-in for Unity's UnityEngine.Tilemaps: tiles kept by cell, cells one world unit wide.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object
    {
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> m_Tiles = new Dictionary<Vector3Int, TileBase>();

        public Vector3Int WorldToCell(Vector3 _position) => new Vector3Int((int)MathF.Floor(_position.x), (int)MathF.Floor(_position.y), 0);
        public TileBase GetTile(Vector3Int _cell) => m_Tiles.GetValueOrDefault(_cell);
        public void SetTile(Vector3Int _cell, TileBase _tile) => m_Tiles[_cell] = _tile;
    }
}
