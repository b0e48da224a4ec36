#!/usr/bin/env python3
# Regenerates the silent placeholder audio of ChesterClean in this folder (run: python3 make_sounds.py):
# SoundData.xml + xact/<File><n>.xnb (SoundEffect) for SoundMan.LoadSounds, and the XACT music files
# xact/songs.xgs, xact/wbSongs.xwb, xact/sbSongs.xsb (one in-memory wave and one simple cue per song).
# Binary layouts follow what MonoGame 3.8's readers read (SoundEffectReader, AudioEngine, WaveBank, SoundBank).
import os, struct

SONGS = ['song_rites', 'song_chestersPad', 'song_muffin', 'Klockworx', 'Dorvidex', 'song_RightBehindYou',
         'song_level1', 'song_level2', 'song_level3']
SOUNDS = '''amb_wind ammoUp bounce chaguru_hit chaguru_jump chaguru_jumpCharge chaguru_land chaguru_step chaguru_stick
chegami_attack chegami_death chegami_hit chegami_jump chegami_riceballBounce chegami_riceballImpact
chester_attackShip chester_bitChargeOne chester_bitDie chester_bitLazer chester_bitSummon chester_blockHit
chester_blockMinePlace chester_clockOff chester_clockOn chester_clockTick chester_death chester_land chester_lcdAttack
chester_lcdBlip chester_lcdBlipMove chester_lcdGearSummon chester_lcdJump chester_lcdJumpDouble chester_normFire
chester_normHit chester_shipShift chester_shipShiftLR chester_step chester_tankGun chester_tankGunEngage chester_tankHit
chester_tankShell chester_tankSpecialCannon chesty_attack death enemy_Punk enemy_amamiroo enemy_cannon
enemy_emoHopper enemy_emoHopperSpawn enemy_flamethrower enemy_flyLarge enemy_flyMed enemy_flySmall enemy_frog enemy_frogHopper enemy_frogHopperSpawn
enemy_frogSpawn enemy_greenHopper enemy_mally enemy_mouse enemy_mouseHigh enemy_mouseLow enemy_punkHopperJump enemy_punkHopperSpawn
enemy_redHopper enemy_shockwave enemy_squid enemy_squidSpawn enemy_stoneHopper enemy_whiteHopper explode fire gear gent_attack gent_death gent_hit gent_special invincible mime_attack
mime_death mime_hit mime_jump minecart platAppear platVanish ship_bombDrop ship_hit sound_brain sound_brainFirst
sound_cannonballExplode sound_checkpointA sound_cookie sound_crush sound_destroyed sound_difD sound_difEasy
sound_difHard sound_difMedium sound_heal sound_levelUp sound_mapSteps sound_menuCheck sound_menuTick sound_menuUncheck
sound_monocleHit sound_pauseMove sound_pauseOff sound_pauseOn sound_shopPurchase sound_spork sound_switch
sound_unlockBst sound_waterEnter sound_waterExit sound_waterUnder tick'''.split()
VERSIONS = {'chester_step': 3, 'chaguru_step': 3, 'chester_normHit': 2, 'explode': 2}   # others: 1
LOOPED = {'sound_waterUnder', 'chaguru_jumpCharge', 'amb_wind'}   # Limit=true: looped instance, paused by SoundMan.StopSound
CATEGORIES = ['Global', 'Default', 'Music']
RATE, SAMPLES = 22050, 2205   # 16-bit mono, 0.1 s of silence
PCM = b'\0' * (SAMPLES * 2)
VOL = 0xb3                    # XACT volume byte, about 0 dB (MonoGame reads 0.993)

def write(name, data):
    os.makedirs(os.path.dirname(name) or '.', exist_ok=True)
    with open(name, 'wb') as f: f.write(data)

def xnb():   # SoundEffect: WAVEFORMATEX, data, loop start, loop length, duration ms
    body = (b'\x01\x31Microsoft.Xna.Framework.Content.SoundEffectReader' + struct.pack('<i', 0) + b'\x00\x01'
            + struct.pack('<i', 18) + struct.pack('<HHIIHHH', 1, 1, RATE, RATE * 2, 2, 16, 0)
            + struct.pack('<i', len(PCM)) + PCM + struct.pack('<iii', 0, SAMPLES, SAMPLES * 1000 // RATE))
    return b'XNBw\x05\x00' + struct.pack('<I', 10 + len(body)) + body

def xgs():   # header, categories, category names; no variables, RPC curves or DSP presets
    cats = b''.join(struct.pack('<BHHBHBB', 0xff, 0, 0, 0, 0, VOL, 3 if c == 'Music' else 2) for c in CATEGORIES)
    names = b''.join(c.encode() + b'\0' for c in CATEGORIES)
    end = 77 + len(cats) + len(names)
    return (struct.pack('<4sHHHIIB7H', b'XGSF', 0, 42, 0, 0, 0, 1, len(CATEGORIES), 0, 0x16, 0x16, 0, 0, 0)
            + struct.pack('<11I', 77, end, 0, 0, 0, 0, 77 + len(cats), end, end, end, end) + cats + names)

def xwb():   # version 46: header, bank data, entry metadata (24 bytes each), wave data
    fmt = 0 | 1 << 2 | RATE << 5 | 2 << 23 | 1 << 31          # PCM, mono, rate, block align 2, 16-bit
    meta = b''.join(struct.pack('<IIiiii', SAMPLES << 4, fmt, i * len(PCM), len(PCM), 0, SAMPLES) for i in range(len(SONGS)))
    data = struct.pack('<ii64siii', 0, len(SONGS), b'wbSongs', 24, 0, 0)
    waves = PCM * len(SONGS)
    seg = [(52, len(data)), (52 + len(data), len(meta)), (0, 0), (0, 0), (52 + len(data) + len(meta), len(waves))]
    return struct.pack('<4sii10i', b'WBND', 46, 44, *sum(seg, ())) + data + meta + waves

def xsb():   # version 43: header, wave bank name, simple cues, simple sounds (category Music), cue names
    n = len(SONGS)
    names = b''.join(s.encode() + b'\0' for s in SONGS)
    cues, sounds = 74 + 64, 74 + 64 + 5 * n
    hdr = (struct.pack('<4sHHHIIB', b'SDBK', 0, 43, 0, 0, 0, 1) + struct.pack('<HHHHBHHH', n, 0, 0, n, 1, n, len(names), 0)
           + struct.pack('<10I', cues, 0, sounds + 12 * n, 0, 0, 0, 74, 0, 0, sounds))
    return (hdr + struct.pack('64s', b'wbSongs') + b''.join(struct.pack('<BI', 0, sounds + 12 * i) for i in range(n))
            + b''.join(struct.pack('<BHBhBHHB', 0, CATEGORIES.index('Music'), VOL, 0, 0, 0, i, 0) for i in range(n)) + names)

os.chdir(os.path.dirname(os.path.abspath(__file__)))
xml = ['<SoundData>']
for s in SOUNDS:
    v = VERSIONS.get(s, 1)
    xml.append(f'  <Sound><Cue>{s}</Cue><File>{s}</File><Versions>{v}</Versions><Pitch>0</Pitch>'
               f'<Volume>1</Volume><Limit>{str(s in LOOPED).lower()}</Limit></Sound>')
    for n in range(1, v + 1): write(f'xact/{s}{n}.xnb', xnb())
write('SoundData.xml', ('\n'.join(xml + ['</SoundData>']) + '\n').encode())
write('xact/songs.xgs', xgs()); write('xact/wbSongs.xwb', xwb()); write('xact/sbSongs.xsb', xsb())
