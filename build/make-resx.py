#!/usr/bin/env python3
"""Writes the .resx beside each form whose designer code reads its ComponentResourceManager.

The first commit holds no .resx files. Each one written here holds only the keys its form reads:
a blank 16x16 icon for icons, a blank 16x16 picture for images, and the grid layout strings the
code sets again itself; likewise each designer-made Properties.Resources class gets the .resx its
resource manager reads (an existing one is kept). Run from the project root; it rewrites the files it owns."""
import base64, glob, io, os, re, struct, zlib

def icon():
    w = h = 16
    header = struct.pack('<IiiHHIIiiII', 40, w, h * 2, 1, 32, 0, w * h * 4 + 4 * h, 0, 0, 0, 0)
    img = header + b'\0' * (w * h * 4) + b'\0' * (4 * h)
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', w, h, 0, 0, 1, 32, len(img), 22) + img

def png():
    w = h = 16
    def chunk(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    raw = b''.join(b'\0' + b'\0\0\0\0' * w for _ in range(h))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b''))

STRINGS = {'ColumnInfo': '4,1', 'StyleInfo': ''}
HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
'''
BIN = '  <data name="{0}" type="{1}" mimetype="application/x-microsoft.net.object.bytearray.base64"><value>{2}</value></data>\n'
STR = '  <data name="{0}" xml:space="preserve"><value>{1}</value></data>\n'

def write(path, body):
    with open(path, 'w', encoding='utf-8', newline='\n') as f:
        f.write(HEAD + body + '</root>\n')

def binary(key, cast):
    if cast.endswith('Icon'):
        return BIN.format(key, 'System.Drawing.Icon, System.Drawing', base64.b64encode(icon()).decode())
    if cast.startswith('byte'):
        return BIN.format(key, 'System.Byte[], mscorlib', base64.b64encode(png()).decode())
    return BIN.format(key, 'System.Drawing.Bitmap, System.Drawing', base64.b64encode(png()).decode())

for path in sorted(glob.glob('[0-9][0-9][0-9]_*/src/**/*.cs', recursive=True)):
    text = open(path, encoding='utf-8', errors='replace').read()
    if path.endswith('Properties/Resources.Designer.cs') and 'ResourceManager(' in text:
        # A designer-made Properties.Resources class: its .resx, named after the class's resource.
        props = re.findall(r'static\s+([\w.\[\]]+)\s+\w+\s*\{\s*get\s*\{[^}]*?GetObject\("([^"]+)"', text, re.S)
        if not os.path.exists(path[:-len('.Designer.cs')] + '.resx'):
            write(path[:-len('.Designer.cs')] + '.resx', ''.join(binary(key, cast) for cast, key in props))
        continue
    if 'ComponentResourceManager' not in text:
        continue
    keys = re.findall(r'\(\s*([\w.]+)\s*\)\s*\(?\s*resources\.GetObject\(\s*"([^"]+)"', text)
    strings = re.findall(r'resources\.GetString\(\s*"([^"]+)"\s*\)', text)
    if not keys and not strings:
        continue
    body = ''.join(binary(key, cast) for cast, key in keys)
    for key in strings:
        body += STR.format(key, STRINGS[key.split('.')[-1]])
    base = path[:-len('.Designer.cs')] if path.endswith('.Designer.cs') else path[:-3]
    write(base + '.resx', body)
