/*
 * Represents one pooled board piece, recording its colour, the move number that placed it, and a
 * visited flag used by the controller's line search.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FiveGame
{
    public class FivePiece : GameObjectCacher
    {
        public enum PieceType
        {
            Black,
            White,
        }
        public Sprite[] pieceSprites;
        public PieceType type;
        public int pieceIndex;
        public bool pieceChecked = false;


        /// <summary>
        /// The type value indexes pieceSprites directly, so the sprite order must match the enum:
        /// black at 0, white at 1.
        /// </summary>
        private void SetPieceType(int _type)
        {
            type = (PieceType)_type;
            image.sprite = pieceSprites[_type];
        }
        public void Init(int t, Vector3 pos, int index)
        {
            SetPieceType(t);
            transform.localPosition = pos;
            pieceIndex = index;
            // The scale is reset on every Init so a reused pooled piece always starts the same
            // size.
            transform.localScale = 0.9f * Vector3.one;
        }
    }
}
