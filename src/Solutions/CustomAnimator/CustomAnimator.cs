/*
 * Plays triggered animations on a set of sprite renderers and UI graphics, finding them by trigger
 * name in an assigned controller asset. SetTrigger and SetBool select matching entries and call
 * both Play overloads of each animation, which receive this animator and can call Schedule to run
 * timed work. Schedule keeps a single coroutine in _coroutine, so any new schedule or matching
 * trigger cancels the one in flight. Boolean flags live in a dictionary and read as false until
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solutions.CustomAnimator
{
    public class CustomAnimator : MonoBehaviour
    {
        public string LastAnimation { get; private set; }

        public Graphic[] Graphics
        {
            get { return _graphics; }
        }

        [SerializeField]
        private CustomAnimatorController _animatorController = null;
        [SerializeField]
        private SpriteRenderer[] _renderers = null;
        [SerializeField]
        private Graphic[] _graphics = null;
        private Coroutine _coroutine = null;

        [SerializeField]
        private Dictionary<string, bool> _dictionary = new Dictionary<string, bool>();

        /// <summary>
        /// Records the trigger even without a controller; every matching entry plays, so duplicate
        /// triggers play in turn, each stopping the coroutine the previous one scheduled.
        /// </summary>
        public void SetTrigger(string trigger)
        {
            LastAnimation = trigger;
            if (_animatorController == null || _animatorController.Animations == null)
                return;

            for (int i = 0; i < _animatorController.Animations.Length; i++)
            {
                if (_animatorController == null ||
                _animatorController.Animations[i] == null ||
                _animatorController.Animations[i].Trigger == null ||
                _animatorController.Animations[i].Animation == null)
                    continue;
                
                if (_animatorController.Animations[i].Trigger != trigger)
                    continue;
                
                StopCoroutine();
                _animatorController.Animations[i].Animation.Play(this, _renderers);
                _animatorController.Animations[i].Animation.Play(this, _graphics);
            }
        }

        private static IEnumerator ImmediateAction(UnityAction action, float startDelay)
        {
            if (startDelay > 0f)
                yield return new WaitForSeconds(startDelay);
            
            action();
        }

        /// <summary>
        /// Feeds the action a progress fraction each frame; with timeSeconds 0.5 and frames of 0.2
        /// seconds it receives 0.4, 0.8 and then exactly 1 because of the clamp. A timeSeconds of
        /// zero or less skips the loop, so the action is never called.
        /// </summary>
        private static IEnumerator LerpAction(UnityAction<float> action, float timeSeconds, float startDelay)
        {
            if (startDelay > 0f)
                yield return new WaitForSeconds(startDelay);

            var animSeconds = 0f;
            while (animSeconds < timeSeconds)
            {
                animSeconds = Mathf.Clamp(animSeconds + Time.deltaTime, 0f, timeSeconds);
                action(animSeconds / timeSeconds);
                yield return null;
            }
        }

        private void StopCoroutine()
        {
            if (_coroutine == null) return;

            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        public void Schedule(UnityAction<float> action, float time, float delay = 0f)
        {
            StopCoroutine();

            // Coroutines cannot start on an inactive object, so the action is then dropped, not
            // queued.
            if (gameObject.activeInHierarchy)
                _coroutine = StartCoroutine(LerpAction(action, time, delay));
        }

        public void Schedule(UnityAction action, float delay)
        {
            StopCoroutine();

            if (gameObject.activeInHierarchy)
                _coroutine = StartCoroutine(ImmediateAction(action, delay));
        }

        public bool GetBool(string attr)
        {
            return _dictionary.ContainsKey(attr) && _dictionary[attr];
        }

        public void SetBool(string attr, bool value)
        {
            _dictionary[attr] = value;
            SetTrigger(attr);
        }
    }
}
