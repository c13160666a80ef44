#!/usr/bin/env python3
"""Writes the .resx beside each form whose designer code reads its ComponentResourceManager.

The first commit holds no .resx files. Each one written here holds only the keys its form reads:
a blank 16x16 icon for icons, a blank 16x16 picture for images, and the grid layout strings the
code sets again itself. Run from the project root; it rewrites the files it owns."""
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

for path in sorted(glob.glob('[0-9][0-9][0-9]_*/src/**/*.cs', recursive=True)):
    text = open(path, encoding='utf-8', errors='replace').read()
    if 'ComponentResourceManager' not in text:
        continue
    keys = re.findall(r'\(\(([\w.]+)\)\(resources\.GetObject\("([^"]+)"\)\)\)', text)
    strings = re.findall(r'resources\.GetString\("([^"]+)"\)', text)
    if not keys and not strings:
        continue
    body = ''
    for cast, key in keys:
        if cast.endswith('Icon'):
            body += BIN.format(key, 'System.Drawing.Icon, System.Drawing', base64.b64encode(icon()).decode())
        else:
            body += BIN.format(key, 'System.Drawing.Bitmap, System.Drawing', base64.b64encode(png()).decode())
    for key in strings:
        body += STR.format(key, STRINGS[key.split('.')[-1]])
    base = path[:-len('.Designer.cs')] if path.endswith('.Designer.cs') else path[:-3]
    with open(base + '.resx', 'w', encoding='utf-8', newline='\n') as f:
        f.write(HEAD + body + '</root>\n')
