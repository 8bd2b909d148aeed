/*
 * Creates the view model for the target of a scene transition, choosing its type from the kind of
 * transition, then fills its display fields from a TargetInfoLoader. Create picks a factory,
 * attaches the scene instance and calls Update. Update asks the loader for target info and hands
 * the result to LoadInfo, which copies it onto the view model. Update can also be called later on
 * an existing target to reload its info.
 */
using System;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class TransitionTargetBuilder
	{
		private readonly TargetInfoLoader _targetInfoLoader;
		/// <summary>
		/// Each factory is invoked once per matching Create call, so every target gets a new view
		/// model.
		/// </summary>
		private readonly Func<StateThumbViewModel> _stateThumbViewModel;
		private readonly Func<StateLabelViewModel> _stateLabelViewModel;
		private readonly Func<SwitchToStateViewModel> _switchToStateViewModel;
		private readonly Func<NavigateViewModel> _navigateViewModel;
		private readonly Func<OpenUrlViewModel> _openUrlViewModel;
		private readonly Func<BackTargetViewModel> _backViewModel;
		private readonly Func<ScreenPartNavigateViewModel> _screenPartNavigateViewModel;

		public TransitionTargetBuilder(TargetInfoLoader targetInfoLoader, Func<StateThumbViewModel> stateThumbViewModel, Func<StateLabelViewModel> stateLabelViewModel, Func<SwitchToStateViewModel> switchToStateViewModel, Func<NavigateViewModel> navigateViewModel, Func<ScreenPartNavigateViewModel> screenPartNavigateViewModel, Func<OpenUrlViewModel> openUrlViewModel, Func<BackTargetViewModel> backViewModel)
		{
			_targetInfoLoader = targetInfoLoader;
			_stateThumbViewModel = stateThumbViewModel;
			_stateLabelViewModel = stateLabelViewModel;
			_switchToStateViewModel = switchToStateViewModel;
			_navigateViewModel = navigateViewModel;
			_screenPartNavigateViewModel = screenPartNavigateViewModel;
			_openUrlViewModel = openUrlViewModel;
			_backViewModel = backViewModel;
		}

		public TargetViewModel Create(SceneInstance sceneInstance, SceneTransition sourceTransition, bool withThumbnails)
		{
			TargetViewModel target;

			// A missing, forward or disconnected transition yields a state view model; only one
			// that is null or an owner transition gets a thumbnail or label (chosen by
			// withThumbnails), and any other gets a switch-to-state view model.
			if (sourceTransition == null || sourceTransition.IsForward || sourceTransition.IsDisconnected)
			{
				StateViewModel stateTargetViewModel;

				if (sourceTransition == null || sourceTransition.IsOwnerTransition)
				{
					if (withThumbnails)
					{
						stateTargetViewModel = _stateThumbViewModel();
					}
					else
					{
						stateTargetViewModel = _stateLabelViewModel();
					}
				}
				else
				{
					stateTargetViewModel = _switchToStateViewModel();
				}

				stateTargetViewModel.SceneTarget = sceneInstance;
				target = stateTargetViewModel;
			}
			else if (sourceTransition.IsScreenPartNavigation)
			{
				var screenPartTargetViewModel = _screenPartNavigateViewModel();

				// For screen-part navigations the scene instance must be a
				// ScreenPartNavigateTarget; any other type makes this cast throw
				// InvalidCastException.
				var screenPartNavigateTarget = (ScreenPartNavigateTarget)sceneInstance;
				screenPartTargetViewModel.NavigateTarget = screenPartNavigateTarget;

				screenPartTargetViewModel.ScreenPartDocRef = screenPartNavigateTarget.ScreenPart;
				target = screenPartTargetViewModel;
			}
			else if (sourceTransition.IsNavigation)
			{
				var navigateTargetViewModel = _navigateViewModel();
				// The same cast rule applies here: navigation targets must be NavigateTarget
				// instances.
				navigateTargetViewModel.NavigateTarget = (NavigateTarget)sceneInstance;
				target = navigateTargetViewModel;
			}
			else if(sourceTransition.IsOpenUrl)
			{
				var urlTargetViewModel = _openUrlViewModel();
				urlTargetViewModel.UrlTarget = (UrlTarget)sceneInstance;
				target = urlTargetViewModel;
			}
			else if (sourceTransition.IsBack)
			{
				// Back targets need no scene-specific setup; Target is still assigned below.
				target = _backViewModel();
			}
			else
			{
				// A transition matching none of the known kinds is rejected.
				throw new NotSupportedException();
			}

			// Target must be set before Update, because Update reads target.Target to request its
			// info.
			target.Target = sceneInstance;
			this.Update(target);
			return target;
		}

		public void Update(TargetViewModel target)
		{
			// The callback receives a wrapper whose Data carries the TargetInfo passed on to
			// LoadInfo.
			this._targetInfoLoader.GetTargetInfo(target.Target, (AsyncCallback<TargetInfo>)(info => this.LoadInfo(target, info.Data)));
		}

		private void LoadInfo(TargetViewModel target, TargetInfo targetInfo)
		{

			// Every display field is overwritten, including ErrorKind, so a reload replaces all
			// earlier values.
			target.ErrorKind = targetInfo.ErrorKind;
			target.Label = targetInfo.Label;
			target.Title = targetInfo.Title;
			target.Screen = targetInfo.Screen;
			target.Scene = targetInfo.Scene;
			target.FullName = targetInfo.FullName;
			target.ScreenPart = targetInfo.ScreenPart;

		}


  }
}
