/*
 * Hosts a cropping view inflated from a layout resource, with cancel, rotate and finish buttons,
 * and connects it to an ImageCropper element. A Source stream set on the element is read fully
 * into memory, decoded into a bitmap and shown in the cropper. When CroppedWidth and CroppedHeight
 * are both positive, they fix the crop frame's aspect ratio and the size of the result. Finishing
 * compresses the crop to PNG bytes and passes them to the element's Command. Cancelling clears the
 * image and runs CancelCommand.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Theartofdev.Edmodo.Cropper;
using LMS.App.UI.Components;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LMS.App.Droid.Renderers
{
    public class ImageCropperRenderer : ViewRenderer<ImageCropper, Android.Views.View>
    {
        private CropImageView _imageCropper;
        private TextView _rotateButton;
        private TextView _cancelButton;
        private TextView _cropButton;

        public ImageCropperRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ImageCropper> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                var rootLayout = ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.image_cropper, null);
                var cropImageContainer = rootLayout.FindViewById<Android.Views.View>(Resource.Id.crop_image_container);
                _imageCropper = cropImageContainer.FindViewById<CropImageView>(Resource.Id.crop_image_view);

                // The buttons' text is drawn with an icon font loaded from the app assets, so
                // their labels render as glyphs.
                var fontAwesomeFont = Typeface.CreateFromAsset(Context.Assets, "font-awesome.ttf");

                _cancelButton = cropImageContainer.FindViewById<TextView>(Resource.Id.cancel_button);
                _cancelButton.SetTypeface(fontAwesomeFont, TypefaceStyle.Normal);
                _cancelButton.Click += onCropCancel;

                _rotateButton = cropImageContainer.FindViewById<TextView>(Resource.Id.rotate_button);
                _rotateButton.SetTypeface(fontAwesomeFont, TypefaceStyle.Normal);
                // Each tap turns the image a further 90 degrees.
                _rotateButton.Click += (sender, ex) => { _imageCropper.RotateImage(90); };

                _cropButton = cropImageContainer.FindViewById<TextView>(Resource.Id.finish_button);
                _cropButton.SetTypeface(fontAwesomeFont, TypefaceStyle.Normal);
                _cropButton.Click += onCropFinish;

                // Applied once at creation so that sizes set before the native view existed still
                // take effect.
                TrySetImageCropperAspectRatio();

                SetNativeControl(rootLayout);
            }
        }

        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ImageCropper.CroppedWidthProperty.PropertyName || e.PropertyName == ImageCropper.CroppedHeightProperty.PropertyName)
            {
                TrySetImageCropperAspectRatio();
            }

            // The stream is copied to a byte array because DecodeByteArray needs the whole image
            // in memory; a null Source leaves the current image in place.
            if (e.PropertyName == ImageCropper.SourceProperty.PropertyName && Element.Source != null)
            {
                var ms = new MemoryStream();
                await Element.Source.CopyToAsync(ms);
                var imageMemory = ms.ToArray();
                var bitmap = BitmapFactory.DecodeByteArray(imageMemory, 0, imageMemory.Length);
                _imageCropper.SetImageBitmap(bitmap);         
            }
        }        

        private void onCropCancel(object sender, EventArgs e)
        {
            _imageCropper.ClearImage();
            Element.CancelCommand?.Execute(null);
        }

        private void onCropFinish(object sender, EventArgs e)
        {
            if (_imageCropper != null)
            {
                if (Element?.Command != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        Bitmap bitmap;

                        // With both sizes positive, the crop is resized to fit inside them, so a
                        // 300 by 200 request gives a result at most 300 pixels wide and 200 high.
                        if (Element.CroppedWidth > 0 && Element.CroppedHeight > 0)
                        {
                            bitmap = _imageCropper.GetCroppedImage(Element.CroppedWidth, Element.CroppedHeight, CropImageView.RequestSizeOptions.ResizeInside);
                        }
                        else
                        {
                            // Without a target size, the crop is returned at the image's own
                            // resolution.
                            bitmap = _imageCropper.CroppedImage;
                        }

                        // PNG is lossless, so the quality value of 100 has no effect; if no bitmap
                        // came back, the command receives an empty byte array.
                        bitmap?.Compress(Bitmap.CompressFormat.Png, 100, ms);

                        Element.Command.Execute(ms.ToArray());                        
                    }
                }
            }
        }

        private void TrySetImageCropperAspectRatio()
        {
            // Guards calls made before OnElementChanged has found the crop view.
            if (_imageCropper == null)
            {
                return;
            }

            // Both dimensions must be positive to lock the ratio; otherwise the crop frame is
            // free-form.
            if (Element.CroppedWidth > 0 && Element.CroppedHeight > 0)
            {
                _imageCropper.SetAspectRatio(Element.CroppedWidth, Element.CroppedHeight);
            }
            else
            {
                _imageCropper.ClearAspectRatio();
            }
        }
    }
}
