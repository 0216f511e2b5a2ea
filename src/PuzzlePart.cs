/*
 * Makes a puzzle piece draggable with the mouse and snaps it home when it is dropped within 15
 * units of the position it had at load. Dragging works only while the piece is unplaced and not
 * animating and no window is open. A placed piece moves behind the others, turns gray, loses its
 * collider and reports once to MinigameController. Scripted moves run as a coroutine that marks
 * the piece unavailable until it arrives, and starting a new move cancels the one in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Solitaire
{
    public class PuzzlePart : MonoBehaviour
    {
        //------ Get Components ------

        #region Components

        [SerializeField]
        private GameObject mainImageObject;
        [SerializeField]
        private GameObject lightGameObject;

        #endregion

        [Space]
        [SerializeField]
        private Image mainImage;
        [SerializeField]
        private Image lightImage;

        [Space]
        [SerializeField]
        private Vector2 basePosition;
        [SerializeField]
        private Vector2 offsetPosition;

        [Space]
        [SerializeField]
        private bool isMove;
        /// <summary>
        /// False while a scripted move runs, which stops a drag from starting.
        /// </summary>
        [SerializeField]
        private bool isAvailable = true;

        /// <summary>
        /// Set once the piece is placed; it blocks further drags and a second count.
        /// </summary>
        [Space]
        [HideInInspector]
        private bool isReady;

        #region Getters & Setters

        public GameObject MainImageObject { get => mainImageObject; set => mainImageObject = value; }
        public GameObject LightGameObject { get => lightGameObject; set => lightGameObject = value; }
        public Image MainImage { get => mainImage; set => mainImage = value; }
        public Image LightImage { get => lightImage; set => lightImage = value; }
        public Vector2 BasePosition { get => basePosition; set => basePosition = value; }
        public Vector2 OffsetPosition { get => offsetPosition; set => offsetPosition = value; }
        public bool IsMove { get => isMove; set => isMove = value; }
        public bool IsAvailable { get => isAvailable; set => isAvailable = value; }
        public bool IsReady { get => isReady; set => isReady = value; }

        #endregion

        private void Awake()
        {
            // The layout position at load is the piece's home, used for snapping and by
            // MoveToBasePosition.
            BasePosition = transform.localPosition;
        }

        private void OnMouseDown()
        {
            if (!IsReady && IsAvailable && !Game.Instance.AnyWindowActive)
            {
                // Keeps the grab point under the cursor, so the piece does not jump to centre
                // itself on the mouse.
                OffsetPosition = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
                IsMove = true;
                LightGameObject.SetActive(true);
                AudioController.Instance.PlaySound(AudioKey.Click2);
                // Draws the dragged piece above its siblings.
                transform.SetAsLastSibling();
            }
        }

        private void OnMouseUp()
        {
            IsMove = false;
            LightGameObject.SetActive(false);

            // Clamping comes first, so a piece dragged off screen is brought back even when it
            // does not snap.
            NormalizePosition();

            // Snaps only when both axes are within 15 units; e.g. home (100, 50) and a drop at
            // (110, 38) differ by 10 and 12 and snap, while a drop at (120, 50) does not.
            if(Mathf.Abs(transform.localPosition.x - BasePosition.x) <= 15 && Mathf.Abs(transform.localPosition.y - BasePosition.y) <= 15)
            {
                IsReady = true;
                transform.localPosition = BasePosition;
                // Placed pieces go behind loose ones so they cannot cover them.
                transform.SetAsFirstSibling();

                // Without the collider no more mouse events reach the piece, so it is grabbed and
                // counted only once.
                transform.GetComponent<PolygonCollider2D>().enabled = false;

                MainImage.color = Color.gray;

                AudioController.Instance.PlaySound(AudioKey.Click3);

                MinigameController.Instance.IncreaseReadyPuzzle();
            }
        }

        private void Update()
        {    
            // Follows the cursor each frame while the left button is held, keeping the offset from
            // the grab.
            if(IsMove == true && Input.GetMouseButton(0) && !IsReady && !Game.Instance.AnyWindowActive)
            {
                Vector2 currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.position = currentMousePosition + OffsetPosition;
            }
        }

        /// <summary>
        /// Clamps localPosition to half the screen width and height on each axis; e.g. a
        /// 1366-pixel-wide screen limits x to -683..683.
        /// </summary>
        public void NormalizePosition()
        {
            if (Mathf.Abs(transform.localPosition.x) > Screen.width / 2)
            {
                transform.localPosition = new Vector3((Screen.width / 2) * (transform.localPosition.x > 0 ? 1 : -1), transform.localPosition.y, transform.localPosition.z);
            }
            if (Mathf.Abs(transform.localPosition.y) > Screen.height / 2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, (Screen.height / 2) * (transform.localPosition.y > 0 ? 1 : -1), transform.localPosition.z);
            }
        }

        /// <summary>
        /// Animates the piece home and counts it as placed, without the snap checks. A piece
        /// dropped home on the way was counted then.
        /// </summary>
        public void MoveToBasePosition()
        {
            if (IsReady == false)
            {
                StopAllCoroutines();
                StartCoroutine(MoveToForTime(BasePosition, 1.0f , false ,() =>
                {
                    if (!IsReady)
                    {
                        IsReady = true;
                        transform.GetComponent<PolygonCollider2D>().enabled = false;
                        MinigameController.Instance.IncreaseReadyPuzzle();
                    }
                }));
            }
        }

        /// <summary>
        /// Stopping all coroutines cancels any move in progress together with its finish callback.
        /// z jumps to the target at once while x and y animate.
        /// </summary>
        public void MoveForTime(Vector3 position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            StopAllCoroutines();
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, position.z);
            StartCoroutine(MoveToForTime(position, time, force, finishMoveAction));
        }

        /// <summary>
        /// Each frame lerps from the start position by elapsed/time; Lerp clamps the fraction at 1,
        /// so the piece lands exactly on the target and the loop ends one frame after time has
        /// passed. E.g. time 1 at 60 fps takes about 61 frames.
        /// </summary>
        private IEnumerator MoveToForTime(Vector3 position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            IsAvailable = false;
            Vector3 tempBasePosition = transform.localPosition;
            float currentMoveTime = 0f;

            while (transform.localPosition != position)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, position, currentMoveTime / time);
                currentMoveTime += Time.deltaTime;
                yield return null;
            }

            // The callback runs after IsAvailable is restored, so it can start another move, as
            // the gather-then-scatter chain does.
            IsAvailable = true;
            if (finishMoveAction != null)
            {
                finishMoveAction();
            }
        }

    }
}
