/*
 * Shows the friends leaderboard. On Mediate it attaches a child mediator to the nested Facebook
 * button view. Only when the Facebook social account is connected does it request friends' scores,
 * assign the rank sprites, possibly reveal the invite panel and listen for invite clicks. When
 * scores arrive they are sorted highest first and handed to the view, an avatar is requested for
 * each friend, and each loaded avatar is routed to the view by id. UnMediate clears the view,
 * tears down the child mediator and detaches both service handlers.
 */
using System.Linq;
using Base.Managers;
using Injection;
using MVC.Mediator;
using Traveling.Enumerators.Initial;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.Managers.SocialServiceConnection;

namespace DorbeRo.UI.Windows
{
    public class FriendsTopScoresMediator : IMediator<FriendsTopScoresView>
    {
        [Inject]
        IInjector _injector;
        
        [Inject]
        private ISocialManager _socialManager;
        
        [Inject]
        private ISpriteManager _spriteManager;
        
        [Inject]
        private ISocialServiceConnection _socialServiceConnection;
        
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        
        private FacebookButtonMediator _facebookButtonMediator;
        
        public FriendsTopScoresMediator()
        {
        }

        public void Mediate(object value)
        {
            // This is a direct cast, so a value that is not a FriendsTopScoresView throws here.
            Target = (FriendsTopScoresView)value;
            
            _facebookButtonMediator = new FacebookButtonMediator();
            // Injected before Mediate so the child's dependencies are in place when it runs.
            _injector.Inject(_facebookButtonMediator);
            _facebookButtonMediator.Mediate(Target.FacebookButtonView);
            
            if (_socialManager.IsSocialConnected(DorbeRo.Constants.CommonConstants.FacebookServerName))
            {
                GetFriendsScores();
                Target.Green = _spriteManager.GetSprite("NUMB_BACK_GREEN");
                Target.Silver = _spriteManager.GetSprite("NUMB_BACK_GRAY");
                Target.Gold =  _spriteManager.GetSprite("NUMB_BACK_YELLOW");
                
                if (_socialServiceConnection.IsConnected)
                {
                    Target.InvitePanel.SetActive(true);
                }
                
                Target.inviteClick += OnInviteClick;
            }
            

        }

        void OnInviteClick()
        {
            _socialServiceConnection.Invite();
        }
        
        private void GetFriendsScores()
        {
            // The handler is attached before the task starts, so a result raised while
            // ExecuteImmediately runs still reaches FillFriends.
            _socialServiceConnection.OnFriendsScoresLoad += FillFriends;
            var task = new GetFriendsScoresTask(_injector);
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        void FillFriends()
        {
            // Detaches itself first, so this subscription fills the list at most once.
            _socialServiceConnection.OnFriendsScoresLoad -= FillFriends;

            if(_socialServiceConnection.FriendsScore == null || _socialServiceConnection.FriendsScore.Scores == null
                || _socialServiceConnection.FriendsScore.Scores.Count == 0)
            {
               return;
            }
            
            // Sorted highest score first and stored back on the service object. For example,
            // scores 10, 30 and 20 become 30, 20 and 10, which the view shows as ranks 1, 2 and 3.
            _socialServiceConnection.FriendsScore.Scores = 
                _socialServiceConnection.FriendsScore.Scores.OrderByDescending(f => f.Score).ToList();
            Target.SetData(_socialServiceConnection.FriendsScore.Scores);
            foreach (var score in _socialServiceConnection.FriendsScore.Scores)
            {
                // AvatarLoadComplete holds a handler once, so each avatar result calls OnAvatarLoad
                // once and `-=` in UnMediate removes it.
                _socialServiceConnection.AvatarLoadComplete += OnAvatarLoad;
                _socialServiceConnection.LoadAvatar(score.Id);
            }
           
        }

        void OnAvatarLoad(Sprite icon, string id)
        {
           Target.SetIcon(icon, id);
        }

        public void UnMediate()
        {
            Target.Clear();
            _facebookButtonMediator.UnMediate();
            _socialServiceConnection.OnFriendsScoresLoad -= FillFriends;
            _socialServiceConnection.AvatarLoadComplete -= OnAvatarLoad;

            Target = null;
        }

        public FriendsTopScoresView Target { get; set; }
    }
}
