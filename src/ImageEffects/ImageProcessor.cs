/*
 * Makes a new bitmap copy of an image by drawing it through an ImageAttributes that has no color
 * key and holds the matrix from GetIdentityMatrix. The remaining methods cast object arguments to
 * GDI+ types, and MultiplyMatrices builds a 5×5 product as a ColorMatrix.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageEffects
{
    internal static partial class ImageProcessor
    {

/// <summary>
/// The returned Bitmap has the source's pixel size, and the caller owns it and must dispose it.
/// </summary>
public static Image ProcessImage(object image)
{
ImageAttributes attributes;
Size size;
Bitmap bitmap;
Graphics graphics;
Image result;

attributes = new ImageAttributes();
ClearKey(attributes);
ApplyMatrixToAttributes(attributes, GetIdentityMatrix());
size = GetImageSize(image);
bitmap = new Bitmap(size.Width, size.Height);graphics = Graphics.FromImage(bitmap);
// Equal source and destination sizes in pixels copy the image without scaling.
graphics.DrawImage((Image)image, new Rectangle(0, 0, size.Width, size.Height),
0, 0, size.Width, size.Height, GraphicsUnit.Pixel, attributes);
graphics.Dispose();
attributes.Dispose();
// The bitmap is not disposed because it is the return value.
result = bitmap;

return(result);}


/// <summary>
/// product[row][col] is the sum over k of right[row][k] times left[k][col], so product[0][0] is
/// right's first row dotted with left's first column; both arguments must be arrays of five float
/// arrays that pass the object[] cast, such as a float[][].
/// </summary>
private static ColorMatrix MultiplyMatrices(object left, object right)
{
int size = 5;
float[][] product = new float[size][];
for (int row = 0; row < size; row++) {
product[row] = new float[size];
}
float[] column = new float[size];
for (int col = 0; col < size; col++) {
for (int k = 0; k < size; k++) {
column[k] = ((float[])((object[])left)[k])[col];
}
for (int row = 0; row < size; row++) {
float[] line = (float[])((object[])right)[row];
float sum = 0f;
for (int k = 0; k < size; k++) {
sum += line[k] * column[k];
}
product[row][col] = sum;
}
}
return new ColorMatrix(product);}


internal static void ClearKey(object attributes)
{
((ImageAttributes)attributes).ClearColorKey();}

internal static object GetIdentityMatrix()
{
return CreateIdentityMatrix();
}

internal static void ApplyMatrixToAttributes(object attributes, object matrix)
{
((ImageAttributes)attributes).SetColorMatrix((ColorMatrix)matrix);}

internal static Size GetImageSize(object image)
{
return ((Image)image).Size;}

internal static object CreateGraphics(object image)
{
return Graphics.FromImage((Image)image);}

internal static void DrawImageWithAttributes(object graphics, object image, Rectangle destination, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, object attributes)
{
((Graphics)graphics).DrawImage((Image)image, destination, srcX, srcY, srcWidth, srcHeight, unit, (ImageAttributes)attributes);}

internal static void DisposeGraphics(object graphics)
{
((Graphics)graphics).Dispose();}

internal static object CreateColorMatrix(object left, object right)
{
return MultiplyMatrices(left, right);}
}
}
