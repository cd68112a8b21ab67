using System;
using ChromaPaint;
using UnityEngine;

// Paints one red stroke on a white canvas, as a Unity script would, and prints the canvas.
Texture2D canvas = new Texture2D (32, 12);
canvas.Reset (32, 12, new Color (1, 1, 1, 1));

Texture2D cookie = new Texture2D (3, 3);
cookie.Reset (3, 3, new Color (1, 1, 1, 1));

Brush brush = new Brush (3, Color.red, canvas, null);
brush.Cookie = cookie;
brush.Spacing = 2;

brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (3, 3));
brush.UpdatePaintSession (new TextureCoordinate (15, 8));
brush.UpdatePaintSession (new TextureCoordinate (28, 4));
brush.EndPaintSession ();

// Darker pixels get denser characters; the top row is printed first.
const string shades = "@%#*+=-:. ";
for (int y = canvas.height - 1; y >= 0; y--) {
    char[] row = new char[canvas.width];
    for (int x = 0; x < canvas.width; x++) {
        row[x] = shades[(int)(canvas.GetPixel (x, y).grayscale * (shades.Length - 1))];
    }
    Console.WriteLine (new string (row));
}
