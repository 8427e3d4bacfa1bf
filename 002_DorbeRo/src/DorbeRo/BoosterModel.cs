/*
 * Tracks a booster's count and an unlimited period that ends at a UTC moment, and reports once
 * when that period has lapsed. Time is added through SetTime(int), which extends a running period
 * or starts a new one. Update must be polled so that the expiry callback fires once after the
 * period ends.
 */
using System;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo
{
    using Enums;
    public class BoosterModel
    {
        private bool _isUnlimitedActive;
        private DateTime _unlimitedTime = DateTime.MinValue;

        public BoosterModel(BoosterDTO dto)
        {
            Type = dto.Type;
            Count = dto.Count;
            // The DTO value goes to the single-argument DateTime constructor, so it is read as
            // ticks.
            SetTime(new DateTime(dto.UnlimitedTime));
        }

        public BoosterModel(GeneralItemId type, int count = 0)
        {
            Type = type;
            Count = count;
            _unlimitedTime = DateTime.MinValue;
        }

        public int Count { get; set; }
        public GeneralItemId Type { get; private set; }

        public DateTime UnlimitedTime { get { return _unlimitedTime; } }

        public int UnlimitedTimeSec
        {
            get
            {
                int timeLeft = _unlimitedTime > TimeHelper.UtcNow() ? (int)(_unlimitedTime - TimeHelper.UtcNow()).TotalSeconds : 0;
                return timeLeft;
            }
        }

        public bool IsUnlimited
        {
            get 
            {
                return _unlimitedTime > TimeHelper.UtcNow();
            }
        }

        public void SetTime(int sec)
        {
            // Negative input becomes 0 and the call returns. With 60 s left, SetTime(30) leaves 90
            // s; after expiry it gives now plus 30 s.
            sec = Mathf.Clamp(sec, 0, sec);
            if (sec <= 0) return;
            var time = IsUnlimited
                ? _unlimitedTime + TimeSpan.FromSeconds(sec)
                : TimeHelper.UtcNow().Add(TimeSpan.FromSeconds(sec));
            SetTime(time);
        }

        public void SetTime(DateTime dt)
        {
            _unlimitedTime = dt;
            // Only this line raises the flag and only Update clears it, so a past time never arms
            // the callback.
            if (_unlimitedTime > TimeHelper.UtcNow()) _isUnlimitedActive = true;
        }

        public void Update(OneListener oneListener)
        {
            if (IsUnlimited)
            {
                return;
            }
            // This point is reached once the period has ended, and the flag makes the listener run
            // only on the first poll after expiry.
            if (!_isUnlimitedActive)
            {
                return;
            }

            _isUnlimitedActive = false;
            if (oneListener != null) oneListener.Invoke();
        }

        public BoosterDTO GetDTO()
        {
            return new BoosterDTO(this);
        }
    }
}
