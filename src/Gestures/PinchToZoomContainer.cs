/*
 * Wraps a single content view so the user can pinch to zoom it between 1x and 5x, drag it while
 * zoomed, and double-tap to return to normal size. The pinch and pan handlers share the committed
 * offsets, the current scale and the pre-gesture size. A pinch changes scale and translation live.
 * On completion, both gestures store the content's translation as the new offset and then snap it
 * back inside the screen. Errors in either handler reset the offsets to zero and are reported to
 * App Center.
 */
using ValmeRia.Extensions;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ValmeRia.Gestures
{
    /// <summary>
    /// Container which can be used to zoom a given content view
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        const double MinScale = 1;
        /// <summary>
        /// xOffset and yOffset hold the committed translation that later gestures start from. The
        /// previous offsets are fallbacks for a non-finite result, and previousXTrans and
        /// previousYTrans let repeated pan updates be skipped.
        /// </summary>
        double currentScale = MinScale, startScale, xOffset = 0, yOffset = 0, previousXOffset = 0,
            previousYOffset = 0, originalWidth, originalHeight, previousXTrans = 0, previousYTrans = 0;

        /// <summary>
        /// Attaches all three recognizers to the container itself, so each handler's sender is this
        /// container.
        /// </summary>
        public PinchToZoomContainer()
        {
            PinchGestureRecognizer pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);

            PanGestureRecognizer panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(panGesture);

            TapGestureRecognizer tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 2
            };
            tapGesture.Tapped += OnTapped;
            GestureRecognizers.Add(tapGesture);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                ContentView parentView = (ContentView)sender;
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        {
                            startScale = parentView.Content.Scale;
                            // Anchoring at the top-left corner makes scaling grow right and down,
                            // so the translation computed while running is what keeps the pinch
                            // point under the fingers.
                            parentView.Content.AnchorX = 0;
                            parentView.Content.AnchorY = 0;

                            // The laid-out size, which the scale leaves unchanged, bounds the
                            // content when the gesture completes.
                            originalWidth = Content.Width;
                            originalHeight = Content.Height;

                            break;
                        }
                    case GestureStatus.Running:
                        {
                            // The increment is scaled by the scale at gesture start, giving faster
                            // zoom when already zoomed; for example, startScale 2 and an update
                            // Scale of 1.05 add 0.1.
                            currentScale += (e.Scale - 1) * startScale;
                            currentScale = Math.Max(MinScale, currentScale);

                            // After this line currentScale lies between 1 and 5.
                            currentScale = Math.Min(currentScale, 5); //set max scale to 5

                            // Converts the pinch origin, treated as a fraction of the screen, into
                            // a fraction of the scaled content, using the committed offset rather
                            // than the live translation. For example, width and screen 400,
                            // startScale 2, X 0, xOffset -200 and ScaleOrigin.X 0.5 give deltaX
                            // -0.5, deltaWidth 0.5 and originX 0.5.
                            double renderedX = parentView.Content.X + xOffset;
                            double deltaX = renderedX / App.ScreenWidth;
                            double deltaWidth = App.ScreenWidth / (parentView.Content.Width * startScale);
                            double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                            double renderedY = parentView.Content.Y + yOffset;
                            double deltaY = renderedY / App.ScreenHeight;
                            double deltaHeight = App.ScreenHeight / (parentView.Content.Height * startScale);
                            double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                            // Moves the content left and up by the growth of the scaled origin
                            // point, so that point stays put on screen as the scale changes.
                            double targetX = xOffset - (originX * parentView.Content.Width) * (currentScale - startScale);
                            double targetY = yOffset - (originY * parentView.Content.Height) * (currentScale - startScale);
                            // Keeps the left and top edges at or before 0 and the far edges at or
                            // past the view's edge: with width 400 and scale 3 the range is -800
                            // to 0.
                            double actualTargetXContent = targetX.Clamp(-parentView.Content.Width * (currentScale - 1), 0);
                            double actualTargetYContent = targetY.Clamp(-parentView.Content.Height * (currentScale - 1), 0);

                            // A zero width or height makes these values infinite or NaN; the
                            // update is then skipped, leaving the content's scale and translation
                            // as they were.
                            if (double.IsNaN(actualTargetXContent) || double.IsInfinity(actualTargetXContent))  return;
                            if (double.IsNaN(actualTargetYContent) || double.IsInfinity(actualTargetYContent))  return;

                            // A zero duration moves the content at once so it tracks the fingers.
                            parentView.Content.TranslateTo(actualTargetXContent, actualTargetYContent, 0, Easing.Linear);
                            parentView.Content.Scale = currentScale;
                            break;
                        }
                    case GestureStatus.Completed:
                        {
                            // A NaN translation ends the gesture without committing offsets.
                            if (double.IsNaN(parentView.Content.TranslationX)) return;
                            if (double.IsNaN(parentView.Content.TranslationY)) return;

                            // Commits the translation, then keeps it as the fallback if the bounds
                            // below produce a non-finite value.
                            xOffset = parentView.Content.TranslationX;
                            yOffset = parentView.Content.TranslationY;

                            previousXOffset = xOffset;
                            previousYOffset = yOffset;

                            // Scaled content narrower than a landscape screen is centred
                            // horizontally: screen width 800, width 400 and scale 1.5 give (800 -
                            // 600) / 2 = 100, less Content.X. Otherwise the offset is clamped
                            // between 0 and minus the difference between scaled width and screen
                            // width.
                            if (originalWidth * currentScale < App.ScreenWidth && App.ScreenWidth > App.ScreenHeight)
                            {
                                xOffset = (App.ScreenWidth - originalWidth * currentScale) / 2 - parentView.Content.X;
                            }
                            else
                            {
                                xOffset = Math.Max(Math.Min(0, xOffset), -Math.Abs(originalWidth * currentScale - App.ScreenWidth));
                            }

                            // Vertically, the same centring applies only in portrait. Otherwise
                            // the upper bound is half of height minus screen height, not 0, and
                            // the lower bound is minus the absolute value of scaled height minus
                            // screen height minus that upper bound.
                            if (originalHeight * currentScale < App.ScreenHeight && App.ScreenHeight > App.ScreenWidth)
                            {
                                yOffset = (App.ScreenHeight - originalHeight * currentScale) / 2 - parentView.Content.Y;
                            }
                            else
                            {
                                yOffset = Math.Max(Math.Min((originalHeight - App.ScreenHeight) / 2, yOffset), -Math.Abs(originalHeight * currentScale - App.ScreenHeight - (originalHeight - App.ScreenHeight) / 2));

                            }

                            if (double.IsNaN(xOffset) || double.IsInfinity(xOffset))
                            {
                                xOffset = previousXOffset;
                            }

                            if (double.IsNaN(yOffset) || double.IsInfinity(yOffset))
                            {
                                yOffset = previousYOffset;
                            }

                            parentView.Content.TranslateTo(xOffset, yOffset);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Resetting the committed offsets means the next gesture starts from zero, while
                // the content keeps whatever transform it had.
                xOffset = yOffset = 0;
                Dictionary<string, string> properties = new Dictionary<string, string>
                        {
                            { "Gestures", "OnPinchUpdated" }
                        };

                Crashes.TrackError(ex, properties);
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // Panning does nothing at 1x, so unzoomed content cannot be dragged.
                if (Math.Abs(currentScale - MinScale) < double.Epsilon)
                {
                    return;
                }

                ContentView parentView = (ContentView)sender;
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        {
                            // Refreshes the sizes the completion bounds use, since a pan can begin
                            // without a pinch before it.
                            originalWidth = Content.Width;
                            originalHeight = Content.Height;
                            break;
                        }

                    case GestureStatus.Running:
                        {
                            // TotalX and TotalY are cumulative since the pan began, so they are
                            // added to the committed offset, not to the live translation.
                            var targetTransX = xOffset + e.TotalX;
                            var targetTransY = yOffset + e.TotalY;

                            if (Math.Abs(targetTransX - previousXTrans) < double.Epsilon && Math.Abs(targetTransY - previousYTrans) < double.Epsilon)
                            {
                                return;
                            }

                            if (double.IsNaN(targetTransX) || double.IsInfinity(targetTransX))  return;
                            if (double.IsNaN(targetTransY) || double.IsInfinity(targetTransY))  return;

                            // No bounds are applied while dragging; the Completed branch pulls the
                            // content back.
                            parentView.Content.TranslateTo(targetTransX, targetTransY);

                            previousXTrans = targetTransX;
                            previousYTrans = targetTransY;
                            break;
                        }
                    case GestureStatus.Completed:
                        {
                            // Completion repeats the pinch handler's commit, centring and
                            // clamping, so a change to either set of bounds must be made in both.
                            if (double.IsNaN(parentView.Content.TranslationX)) return;
                            if (double.IsNaN(parentView.Content.TranslationY)) return;

                            xOffset = parentView.Content.TranslationX;
                            yOffset = parentView.Content.TranslationY;

                            previousXOffset = xOffset;
                            previousYOffset = yOffset;

                            if (originalWidth * currentScale < App.ScreenWidth && App.ScreenWidth > App.ScreenHeight)
                            {
                                xOffset = (App.ScreenWidth - originalWidth * currentScale) / 2 - parentView.Content.X;
                            }
                            else
                            {
                                xOffset = Math.Max(Math.Min(0, xOffset), -Math.Abs(originalWidth * currentScale - App.ScreenWidth));
                            }

                            if (originalHeight * currentScale < App.ScreenHeight && App.ScreenHeight > App.ScreenWidth)
                            {
                                yOffset = (App.ScreenHeight - originalHeight * currentScale) / 2 - parentView.Content.Y;
                            }
                            else
                            {
                                yOffset = Math.Max(Math.Min((originalHeight - App.ScreenHeight) / 2, yOffset), -Math.Abs(originalHeight * currentScale - App.ScreenHeight - (originalHeight - App.ScreenHeight) / 2));
                            }

                            if (double.IsNaN(xOffset) || double.IsInfinity(xOffset))
                            {
                                xOffset = previousXOffset;
                            }

                            if (double.IsNaN(yOffset) || double.IsInfinity(yOffset))
                            {
                                yOffset = previousYOffset;
                            }

                            parentView.Content.TranslateTo(xOffset, yOffset);
                            break;
                        }
                }
            }
            catch(Exception ex)
            {
                // Same reset and reporting as the pinch handler, tagged with this handler's name.
                xOffset = yOffset = 0;
                var properties = new Dictionary<string, string>
                {
                    { "Gestures", "OnPanUpdated" }
                };

                Crashes.TrackError(ex, properties);
            }
        }

        void OnTapped(object sender, EventArgs e)
        {
            // When zoomed, animates the container's own Scale to 1 while setting the content's
            // scale to 1 at once and sliding it back to the origin; at 1x only the translation is
            // reset.
            if(currentScale > MinScale)
            {
                this.ScaleTo(MinScale, 250, Easing.CubicInOut);
                Content.TranslateTo(0, 0, 250, Easing.CubicInOut);
                Content.Scale = MinScale;
                // Reads back the content scale so pinches resume from 1.
                currentScale = Content.Scale;
            }
            else
            {
                Content.TranslateTo(0, 0, 250, Easing.CubicInOut);
            }
        }
    }
}
