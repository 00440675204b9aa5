/*
 * NlpriWrapper.c -- a STAND-IN for the native NLPIR word-segmentation engine wrapper
 * ("NlpriWrapper") that WordUtilities/src/WordSystem.cs calls through P/Invoke.
 * It is NOT the real NLPIR engine and holds none of its code or data: it is plain code written
 * from what the C# callers need, doing simple but real work on the text it is given
 * (forward-maximum-matching segmentation against a small word list, part-of-speech tags from that
 * list or from plain rules, term-frequency keyword weights, repeated unknown Chinese sequences as
 * new words, a simhash fingerprint).
 *
 * Build (Linux):  cc -shared -fPIC -O2 -o libNlpriWrapper.so NlpriWrapper.c
 * Mono maps DllImport("NlpriWrapper") to libNlpriWrapper.so beside the exe. Strings arrive as
 * UTF-8 (CharSet.Ansi under Mono); every text is treated as UTF-8, whatever the init encoding.
 * Returned char* stay owned here (per-handle or per-thread buffers, valid until the next call on
 * that handle/thread); C# bool is a 4-byte int.
 *
 * Data read by XNLPIR_Init(root, encode):
 *   root/Data/dict.txt       one word a line: "word tag" ("[a b] tag" for a word holding spaces;
 *                            tag optional, default "n"; lines starting with '#' are comments)
 *   root/Data/stopwords.txt  one word a line (optional); skipped as keywords, break new words
 *
 * Output formats (what WordSystem.cs / WordProcess.cs parse):
 *   ParagraphProcess     "word/tag word/tag ... " (every token followed by one space)
 *   GetKeyWords          "word/tag/weight/count#..." (weightOut) or "word#..." ; weight "0.00"
 *   GetNewWords          "word/n_new/weight/count#..." (weightOut) or "word#..."
 *   XNLPIR_FinerSegment  "piece#piece#...#"
 * Tags: list tag for listed/user words, "x" Latin word, "m" number, "w" punctuation,
 *       "n" unknown Chinese character, "n_new" new word.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_INSTANCES 256
#define MAX_WORD_CHARS 32
#define MAX_NEW_WORD_CHARS 4

/* ---------- growable output buffer ---------- */

typedef struct {
    char *p;
    size_t len, cap;
} Buf;

static void buf_reset(Buf *b) {
    b->len = 0;
    if (b->p) b->p[0] = 0;
}

static void buf_add(Buf *b, const char *s, size_t n) {
    if (b->len + n + 1 > b->cap) {
        size_t cap = b->cap ? b->cap : 256;
        while (cap < b->len + n + 1) cap *= 2;
        char *p = realloc(b->p, cap);
        if (!p) return;
        b->p = p;
        b->cap = cap;
    }
    memcpy(b->p + b->len, s, n);
    b->len += n;
    b->p[b->len] = 0;
}

static void buf_str(Buf *b, const char *s) { buf_add(b, s, strlen(s)); }

/* "12.34": integer arithmetic, so the C locale's decimal point never matters */
static void buf_weight(Buf *b, double w) {
    char tmp[48];
    long long v = (long long)(w * 100.0 + 0.5);
    snprintf(tmp, sizeof tmp, "%lld.%02lld", v / 100, v % 100);
    buf_str(b, tmp);
}

static const char *buf_cstr(Buf *b) {
    if (!b->p) buf_add(b, "", 0);
    return b->p;
}

/* ---------- hash table: word -> tag, count ---------- */

typedef struct {
    char *key;
    size_t klen;
    char *tag;
    int count;
    int first;   /* first token index (keywords) */
    int dropped; /* new-word candidates */
    double weight;
} Entry;

typedef struct {
    Entry *slots;
    size_t cap, used;
    int maxchars;
} Table;

static uint64_t fnv1a(const char *p, size_t n) {
    uint64_t h = 1469598103934665603ULL;
    for (size_t i = 0; i < n; i++) {
        h ^= (unsigned char)p[i];
        h *= 1099511628211ULL;
    }
    return h;
}

static Entry *table_find(const Table *t, const char *k, size_t n) {
    if (!t || !t->cap) return NULL;
    size_t i = (size_t)fnv1a(k, n) & (t->cap - 1);
    while (t->slots[i].key) {
        if (t->slots[i].klen == n && memcmp(t->slots[i].key, k, n) == 0) return &t->slots[i];
        i = (i + 1) & (t->cap - 1);
    }
    return NULL;
}

static int utf8_count(const char *s, size_t n) {
    int c = 0;
    for (size_t i = 0; i < n; i++)
        if (((unsigned char)s[i] & 0xC0) != 0x80) c++;
    return c;
}

static void table_grow(Table *t) {
    size_t cap = t->cap ? t->cap * 2 : 64;
    Entry *slots = calloc(cap, sizeof(Entry));
    if (!slots) return;
    for (size_t j = 0; j < t->cap; j++) {
        Entry *e = &t->slots[j];
        if (!e->key) continue;
        size_t i = (size_t)fnv1a(e->key, e->klen) & (cap - 1);
        while (slots[i].key) i = (i + 1) & (cap - 1);
        slots[i] = *e;
    }
    free(t->slots);
    t->slots = slots;
    t->cap = cap;
}

/* inserts the key, or returns the entry already there; a non-NULL tag replaces the old one */
static Entry *table_put(Table *t, const char *k, size_t n, const char *tag) {
    Entry *e = table_find(t, k, n);
    if (!e) {
        if ((t->used + 1) * 2 > t->cap) table_grow(t);
        if ((t->used + 1) * 2 > t->cap) return NULL;
        size_t i = (size_t)fnv1a(k, n) & (t->cap - 1);
        while (t->slots[i].key) i = (i + 1) & (t->cap - 1);
        e = &t->slots[i];
        e->key = malloc(n + 1);
        if (!e->key) return NULL;
        memcpy(e->key, k, n);
        e->key[n] = 0;
        e->klen = n;
        t->used++;
        int chars = utf8_count(k, n);
        if (chars > t->maxchars) t->maxchars = chars > MAX_WORD_CHARS ? MAX_WORD_CHARS : chars;
    }
    if (tag) {
        free(e->tag);
        e->tag = strdup(tag);
    }
    return e;
}

static void table_free(Table *t) {
    for (size_t i = 0; i < t->cap; i++) {
        free(t->slots[i].key);
        free(t->slots[i].tag);
    }
    free(t->slots);
    memset(t, 0, sizeof *t);
}

/* ---------- global state ---------- */

typedef struct {
    int in_pool; /* handed out at least once */
    int used;    /* taken by a caller, not yet given back with SetAvailable(true) */
    Buf out;
} Instance;

static pthread_rwlock_t g_lock = PTHREAD_RWLOCK_INITIALIZER; /* dictionary, stop words, init */
static pthread_mutex_t g_inst_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t g_err_lock = PTHREAD_MUTEX_INITIALIZER;
static Table g_dict;  /* word list + user words: word -> tag */
static Table g_stop;  /* stop words (ASCII lower-cased) */
static int g_inited;
static Instance g_inst[MAX_INSTANCES];
static char g_err[1024];
static __thread Buf tls_out;
static __thread Buf tls_err;

static void set_error(const char *msg, const char *detail) {
    pthread_mutex_lock(&g_err_lock);
    snprintf(g_err, sizeof g_err, "%s%s%s", msg, detail ? ": " : "", detail ? detail : "");
    pthread_mutex_unlock(&g_err_lock);
}

static Instance *instance_of(void *h) {
    uintptr_t p = (uintptr_t)h, b = (uintptr_t)g_inst;
    if (p < b || p >= b + sizeof g_inst || (p - b) % sizeof(Instance) != 0) return NULL;
    return (Instance *)h;
}

/* ---------- UTF-8 text and character classes ---------- */

enum { C_SPACE, C_LATIN, C_DIGIT, C_CJK, C_PUNCT };

typedef struct {
    const char *s;
    uint32_t *cp;
    size_t *off; /* byte offset of each char, off[n] = byte length */
    int n;
} Text;

static int char_class(uint32_t c) {
    if (c <= 0x20 || (c >= 0x7F && c <= 0xA0) || c == 0x3000 || c == 0xFEFF || c == 0xFFFD ||
        (c >= 0x200B && c <= 0x200D) || c == 0x2028 || c == 0x2029)
        return C_SPACE;
    if ((c >= '0' && c <= '9') || (c >= 0xFF10 && c <= 0xFF19)) return C_DIGIT;
    if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') ||
        (c >= 0xC0 && c <= 0x24F && c != 0xD7 && c != 0xF7) || (c >= 0x370 && c <= 0x52F) ||
        (c >= 0xFF21 && c <= 0xFF3A) || (c >= 0xFF41 && c <= 0xFF5A))
        return C_LATIN;
    if ((c >= 0x4E00 && c <= 0x9FFF) || (c >= 0x3400 && c <= 0x4DBF) || (c >= 0xF900 && c <= 0xFAFF) ||
        (c >= 0x20000 && c <= 0x2FFFF) || (c >= 0x3040 && c <= 0x30FF) || (c >= 0xAC00 && c <= 0xD7AF) ||
        c == 0x3007)
        return C_CJK;
    return C_PUNCT;
}

static int is_alnum_class(int c) { return c == C_LATIN || c == C_DIGIT; }

/* invalid bytes become U+FFFD of one byte, which counts as space and is never output */
static int text_load(Text *t, const char *s) {
    size_t len = strlen(s);
    t->s = s;
    t->n = 0;
    t->cp = malloc((len + 1) * sizeof(uint32_t));
    t->off = malloc((len + 1) * sizeof(size_t));
    if (!t->cp || !t->off) {
        free(t->cp);
        free(t->off);
        return 0;
    }
    const unsigned char *u = (const unsigned char *)s;
    size_t i = 0;
    while (i < len) {
        uint32_t c = u[i];
        int k = 1;
        if (c >= 0xF0 && c < 0xF8) k = 4, c &= 0x07;
        else if (c >= 0xE0) k = 3, c &= 0x0F;
        else if (c >= 0xC2 && c < 0xE0) k = 2, c &= 0x1F;
        else if (c >= 0x80) k = 0;
        if (k > 1) {
            if (i + k > len) k = 0;
            for (int j = 1; j < k; j++) {
                if ((u[i + j] & 0xC0) != 0x80) {
                    k = 0;
                    break;
                }
                c = (c << 6) | (u[i + j] & 0x3F);
            }
        }
        t->off[t->n] = i;
        if (k == 0) {
            t->cp[t->n++] = 0xFFFD;
            i++;
        } else {
            t->cp[t->n++] = c;
            i += k;
        }
    }
    t->off[t->n] = len;
    return 1;
}

static void text_free(Text *t) {
    free(t->cp);
    free(t->off);
}

/* ---------- segmentation ---------- */

enum { K_WORD, K_SINGLE, K_LATIN, K_NUM, K_PUNCT, K_NEW };

typedef struct {
    int start, len; /* in chars */
    const char *tag;
    int kind;
} Tok;

typedef struct {
    Tok *v;
    int n, cap;
} Toks;

static void toks_add(Toks *ts, int start, int len, const char *tag, int kind) {
    if (ts->n == ts->cap) {
        int cap = ts->cap ? ts->cap * 2 : 256;
        Tok *v = realloc(ts->v, cap * sizeof(Tok));
        if (!v) return;
        ts->v = v;
        ts->cap = cap;
    }
    Tok *k = &ts->v[ts->n++];
    k->start = start;
    k->len = len;
    k->tag = tag;
    k->kind = kind;
}

#define TOK_PTR(t, k) ((t)->s + (t)->off[(k)->start])
#define TOK_BYTES(t, k) ((t)->off[(k)->start + (k)->len] - (t)->off[(k)->start])

/*
 * Segments chars [from, to): at each position the longest listed (or extra) word wins when it
 * is at least as long as the plain token there (a Latin/digit run, else one character); a match
 * never ends inside a Latin/digit run. maxlen caps the match length (FinerSegment).
 */
static void segment(const Text *t, int from, int to, const Table *extra, int maxlen, Toks *out) {
    int i = from;
    while (i < to) {
        int cls = char_class(t->cp[i]);
        if (cls == C_SPACE) {
            i++;
            continue;
        }
        int run = 1, has_alpha = 0;
        if (is_alnum_class(cls)) {
            int j = i;
            while (j < to) {
                int c = char_class(t->cp[j]);
                if (c == C_LATIN) {
                    has_alpha = 1;
                    j++;
                } else if (c == C_DIGIT)
                    j++;
                else if (t->cp[j] == '.' && !has_alpha && j > i && char_class(t->cp[j - 1]) == C_DIGIT &&
                         j + 1 < to && char_class(t->cp[j + 1]) == C_DIGIT)
                    j++;
                else
                    break;
            }
            run = j - i;
        }
        int longest = g_dict.maxchars;
        if (extra && extra->maxchars > longest) longest = extra->maxchars;
        if (longest > to - i) longest = to - i;
        if (maxlen > 0 && longest > maxlen) longest = maxlen;
        int dl = 0, kind = K_WORD;
        const char *tag = NULL;
        for (int L = longest; L >= run && L >= 1; L--) {
            int last = char_class(t->cp[i + L - 1]);
            if (last == C_SPACE) continue;
            if (is_alnum_class(last) && i + L < to && is_alnum_class(char_class(t->cp[i + L]))) continue;
            const char *k = t->s + t->off[i];
            size_t kn = t->off[i + L] - t->off[i];
            Entry *e = extra ? table_find(extra, k, kn) : NULL;
            if (e) {
                kind = K_NEW;
                tag = "n_new";
            } else if ((e = table_find(&g_dict, k, kn)) != NULL) {
                kind = K_WORD;
                tag = e->tag ? e->tag : "n";
            }
            if (e) {
                dl = L;
                break;
            }
        }
        if (dl > 0)
            toks_add(out, i, dl, tag, kind), i += dl;
        else if (is_alnum_class(cls))
            toks_add(out, i, run, has_alpha ? "x" : "m", has_alpha ? K_LATIN : K_NUM), i += run;
        else if (cls == C_CJK)
            toks_add(out, i, 1, "n", K_SINGLE), i++;
        else
            toks_add(out, i, 1, "w", K_PUNCT), i++;
    }
}

static int is_stop(const char *w, size_t n) {
    if (!g_stop.used) return 0;
    char small[256];
    if (n >= sizeof small) return 0;
    for (size_t i = 0; i < n; i++) small[i] = (w[i] >= 'A' && w[i] <= 'Z') ? (char)(w[i] + 32) : w[i];
    return table_find(&g_stop, small, n) != NULL;
}

/*
 * New words: runs of adjacent unknown single Chinese characters (stop characters break a run)
 * give 2..4-character sequences; those seen at least twice and not listed are kept, and a
 * sequence is dropped when a one-character-longer kept sequence holding it occurs as often
 * (it only ever appears inside that one).
 */
static void detect_new_words(const Text *t, const Toks *ts, Table *out) {
    Table grams = {0};
    int a = 0;
    while (a < ts->n) {
        const Tok *k = &ts->v[a];
        if (k->kind != K_SINGLE || is_stop(TOK_PTR(t, k), TOK_BYTES(t, k))) {
            a++;
            continue;
        }
        int b = a + 1;
        while (b < ts->n && ts->v[b].kind == K_SINGLE && ts->v[b].start == ts->v[b - 1].start + 1 &&
               !is_stop(TOK_PTR(t, &ts->v[b]), TOK_BYTES(t, &ts->v[b])))
            b++;
        int s = ts->v[a].start, e = ts->v[b - 1].start + 1;
        for (int n = 2; n <= MAX_NEW_WORD_CHARS; n++)
            for (int p = s; p + n <= e; p++) {
                Entry *g = table_put(&grams, t->s + t->off[p], t->off[p + n] - t->off[p], NULL);
                if (g) g->count++;
            }
        a = b;
    }
    for (int n = MAX_NEW_WORD_CHARS; n > 2; n--)
        for (size_t i = 0; i < grams.cap; i++) {
            Entry *h = &grams.slots[i];
            if (!h->key || h->count < 2 || utf8_count(h->key, h->klen) != n) continue;
            size_t first = 1;
            while (first < h->klen && ((unsigned char)h->key[first] & 0xC0) == 0x80) first++;
            size_t last = h->klen - 1;
            while (last > 0 && ((unsigned char)h->key[last] & 0xC0) == 0x80) last--;
            Entry *pre = table_find(&grams, h->key, last);
            Entry *suf = table_find(&grams, h->key + first, h->klen - first);
            if (pre && pre->count <= h->count) pre->dropped = 1;
            if (suf && suf->count <= h->count) suf->dropped = 1;
        }
    for (size_t i = 0; i < grams.cap; i++) {
        Entry *g = &grams.slots[i];
        if (!g->key || g->count < 2 || g->dropped) continue;
        if (table_find(&g_dict, g->key, g->klen) || is_stop(g->key, g->klen)) continue;
        table_put(out, g->key, g->klen, "n_new");
    }
    table_free(&grams);
}

/* ---------- keyword weighting ---------- */

static int keyword_candidate(const Text *t, const Tok *k) {
    if (k->kind == K_PUNCT || k->kind == K_NUM || k->len < 2) return 0;
    if (strchr("wmupceyoqrdfhk", k->tag[0])) return 0;
    const char *w = TOK_PTR(t, k);
    size_t n = TOK_BYTES(t, k);
    if (memchr(w, '/', n) || is_stop(w, n)) return 0;
    return 1;
}

/* weight = count x length factor x part-of-speech factor */
static double keyword_factor(const Entry *e) {
    int chars = utf8_count(e->key, e->klen);
    int cjk = ((unsigned char)e->key[0]) >= 0xE0;
    double len = !cjk ? 1.0 : chars >= 4 ? 1.4 : chars == 3 ? 1.2 : 1.0;
    const char *tag = e->tag ? e->tag : "n";
    double pos = strcmp(tag, "n_new") == 0 ? 1.5 : tag[0] == 'n' ? 1.2 : (tag[0] == 'v' || tag[0] == 'a') ? 0.8 : 1.0;
    return len * pos;
}

static int by_weight(const void *x, const void *y) {
    const Entry *a = *(Entry *const *)x, *b = *(Entry *const *)y;
    if (a->weight != b->weight) return a->weight < b->weight ? 1 : -1;
    if (a->count != b->count) return b->count - a->count;
    return a->first - b->first;
}

/* counts the chosen tokens into a table and writes them by weight, best first */
static void write_ranked(Buf *out, const Text *t, const Toks *ts, int new_only, int max, int weight_out) {
    Table words = {0};
    for (int i = 0; i < ts->n; i++) {
        const Tok *k = &ts->v[i];
        if (new_only ? k->kind != K_NEW : !keyword_candidate(t, k)) continue;
        Entry *e = table_put(&words, TOK_PTR(t, k), TOK_BYTES(t, k), NULL);
        if (!e) continue;
        if (!e->count) {
            e->tag = strdup(k->tag);
            e->first = i;
        }
        e->count++;
    }
    Entry **list = malloc((words.used + 1) * sizeof(Entry *));
    int n = 0;
    for (size_t i = 0; list && i < words.cap; i++) {
        Entry *e = &words.slots[i];
        if (!e->key || (new_only && e->count < 2)) continue;
        e->weight = new_only ? (double)e->count * utf8_count(e->key, e->klen) : e->count * keyword_factor(e);
        list[n++] = e;
    }
    if (list) qsort(list, n, sizeof(Entry *), by_weight);
    if (max > 0 && n > max) n = max;
    for (int i = 0; i < n; i++) {
        Entry *e = list[i];
        buf_add(out, e->key, e->klen);
        if (weight_out) {
            char tmp[32];
            buf_str(out, "/");
            buf_str(out, e->tag ? e->tag : "n");
            buf_str(out, "/");
            buf_weight(out, e->weight);
            snprintf(tmp, sizeof tmp, "/%d", e->count);
            buf_str(out, tmp);
        }
        buf_str(out, "#");
    }
    free(list);
    table_free(&words);
}

/* ---------- word-list files ---------- */

/* "word tag", "word" or "[a b] tag"; the tag may hold no '/', '#' or space */
static int parse_entry(char *line, char **word, char **tag) {
    char *p = line;
    size_t n = strlen(p);
    while (n && (p[n - 1] == '\n' || p[n - 1] == '\r' || p[n - 1] == ' ' || p[n - 1] == '\t')) p[--n] = 0;
    while (*p == ' ' || *p == '\t') p++;
    if (!*p) return 0;
    char *rest;
    if (*p == '[' && strchr(p, ']')) {
        *word = p + 1;
        rest = strchr(p, ']');
        *rest++ = 0;
    } else {
        *word = p;
        rest = p + strcspn(p, " \t");
        if (*rest) *rest++ = 0;
    }
    while (*rest == ' ' || *rest == '\t') rest++;
    rest[strcspn(rest, " \t")] = 0;
    *tag = (*rest && !strpbrk(rest, "/#")) ? rest : "n";
    return **word != 0;
}

static int load_list(const char *path, Table *t, int stop) {
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    char line[1024];
    int first = 1;
    while (fgets(line, sizeof line, f)) {
        char *p = line;
        if (first && (unsigned char)p[0] == 0xEF && (unsigned char)p[1] == 0xBB && (unsigned char)p[2] == 0xBF) p += 3;
        first = 0;
        if (*p == '#') continue;
        char *word, *tag;
        if (!parse_entry(p, &word, &tag)) continue;
        if (stop)
            for (char *c = word; *c; c++)
                if (*c >= 'A' && *c <= 'Z') *c += 32;
        table_put(t, word, strlen(word), stop ? NULL : tag);
    }
    fclose(f);
    return 1;
}

/* ---------- exports ---------- */

int XNLPIR_Init(const char *dbpath, int encode) {
    (void)encode; /* text is always UTF-8 here */
    if (!dbpath || !*dbpath) {
        set_error("词库目录为空", NULL);
        return 0;
    }
    pthread_rwlock_wrlock(&g_lock);
    if (g_inited) {
        pthread_rwlock_unlock(&g_lock);
        return 1;
    }
    size_t n = strlen(dbpath);
    char *root = malloc(n + 32);
    strcpy(root, dbpath);
    for (char *c = root; *c; c++)
        if (*c == '\\') *c = '/';
    while (n > 1 && root[n - 1] == '/') root[--n] = 0;
    strcpy(root + n, "/Data/dict.txt");
    if (!load_list(root, &g_dict, 0)) {
        set_error("无法读取词库文件", root);
        free(root);
        pthread_rwlock_unlock(&g_lock);
        return 0;
    }
    strcpy(root + n, "/Data/stopwords.txt");
    load_list(root, &g_stop, 1);
    free(root);
    g_inited = 1;
    pthread_rwlock_unlock(&g_lock);
    return 1;
}

int XNLPIR_Exit(void) {
    pthread_rwlock_wrlock(&g_lock);
    if (!g_inited) {
        pthread_rwlock_unlock(&g_lock);
        set_error("分词系统未初始化", NULL);
        return 0;
    }
    table_free(&g_dict);
    table_free(&g_stop);
    pthread_mutex_lock(&g_inst_lock);
    for (int i = 0; i < MAX_INSTANCES; i++) {
        free(g_inst[i].out.p);
        memset(&g_inst[i].out, 0, sizeof(Buf));
        g_inst[i].used = 0;
    }
    pthread_mutex_unlock(&g_inst_lock);
    g_inited = 0;
    pthread_rwlock_unlock(&g_lock);
    return 1;
}

const char *XNLPIR_GetLastErrorMsg(void) {
    pthread_mutex_lock(&g_err_lock);
    buf_reset(&tls_err);
    buf_str(&tls_err, g_err);
    pthread_mutex_unlock(&g_err_lock);
    return buf_cstr(&tls_err);
}

/* takes a free instance (creating one when all are taken) and marks it used */
void *XCNLPIR_GetActiveInstance(void) {
    pthread_rwlock_rdlock(&g_lock);
    int inited = g_inited;
    pthread_rwlock_unlock(&g_lock);
    if (!inited) {
        set_error("分词系统未初始化", NULL);
        return NULL;
    }
    Instance *found = NULL;
    pthread_mutex_lock(&g_inst_lock);
    for (int i = 0; i < MAX_INSTANCES && !found; i++)
        if (g_inst[i].in_pool && !g_inst[i].used) found = &g_inst[i];
    for (int i = 0; i < MAX_INSTANCES && !found; i++)
        if (!g_inst[i].in_pool) found = &g_inst[i];
    if (found) found->in_pool = found->used = 1;
    pthread_mutex_unlock(&g_inst_lock);
    if (!found) set_error("没有可用的分词实例", NULL);
    return found;
}

void *GetHandle(void *handle) {
    Instance *in = instance_of(handle);
    return in && in->in_pool ? in : NULL;
}

int IsAvailable(void *handle) {
    Instance *in = instance_of(handle);
    if (!in) return 0;
    pthread_mutex_lock(&g_inst_lock);
    int ok = in->in_pool && !in->used;
    pthread_mutex_unlock(&g_inst_lock);
    return ok;
}

int SetAvailable(void *handle, int available) {
    Instance *in = instance_of(handle);
    if (!in) {
        set_error("无效的分词实例", NULL);
        return 0;
    }
    pthread_mutex_lock(&g_inst_lock);
    in->used = !available;
    pthread_mutex_unlock(&g_inst_lock);
    return 1;
}

/* common start of the handle calls: read lock held and text decoded on success */
static Instance *begin(void *handle, const char *text, Text *t) {
    Instance *in = instance_of(handle);
    if (!in || !in->in_pool) {
        set_error("无效的分词实例", NULL);
        return NULL;
    }
    if (!text) {
        set_error("文本为空", NULL);
        return NULL;
    }
    pthread_rwlock_rdlock(&g_lock);
    if (!g_inited) {
        pthread_rwlock_unlock(&g_lock);
        set_error("分词系统未初始化", NULL);
        return NULL;
    }
    if (!text_load(t, text)) {
        pthread_rwlock_unlock(&g_lock);
        set_error("内存不足", NULL);
        return NULL;
    }
    buf_reset(&in->out);
    return in;
}

static const char *end(Instance *in, Text *t, Toks *ts) {
    free(ts->v);
    text_free(t);
    pthread_rwlock_unlock(&g_lock);
    return buf_cstr(&in->out);
}

/* segments once, finds the new words, segments again with them so they count as whole words */
static void segment_with_new_words(const Text *t, Toks *ts) {
    Table nw = {0};
    segment(t, 0, t->n, NULL, 0, ts);
    detect_new_words(t, ts, &nw);
    if (nw.used) {
        ts->n = 0;
        segment(t, 0, t->n, &nw, 0, ts);
    }
    table_free(&nw);
}

const char *ParagraphProcess(void *handle, const char *line, int postagged) {
    Text t;
    Toks ts = {0};
    Instance *in = begin(handle, line, &t);
    if (!in) return NULL;
    segment_with_new_words(&t, &ts);
    for (int i = 0; i < ts.n; i++) {
        buf_add(&in->out, TOK_PTR(&t, &ts.v[i]), TOK_BYTES(&t, &ts.v[i]));
        if (postagged) {
            buf_str(&in->out, "/");
            buf_str(&in->out, ts.v[i].tag);
        }
        buf_str(&in->out, " ");
    }
    return end(in, &t, &ts);
}

const char *GetKeyWords(void *handle, const char *text, int maxKeyLimit, int weightOut) {
    Text t;
    Toks ts = {0};
    Instance *in = begin(handle, text, &t);
    if (!in) return NULL;
    segment_with_new_words(&t, &ts);
    write_ranked(&in->out, &t, &ts, 0, maxKeyLimit, weightOut);
    return end(in, &t, &ts);
}

const char *GetNewWords(void *handle, const char *text, int maxKeyLimit, int weightOut) {
    Text t;
    Toks ts = {0};
    Instance *in = begin(handle, text, &t);
    if (!in) return NULL;
    segment_with_new_words(&t, &ts);
    write_ranked(&in->out, &t, &ts, 1, maxKeyLimit, weightOut);
    return end(in, &t, &ts);
}

/* adds "word", "word tag" or "[a b] tag" to the word list at once (default tag "n") */
int XNLPIR_AddUserWord(const char *word) {
    if (!word) {
        set_error("用户词为空", NULL);
        return 0;
    }
    char *copy = strdup(word), *w, *tag;
    if (!copy || !parse_entry(copy, &w, &tag)) {
        free(copy);
        set_error("用户词为空", NULL);
        return 0;
    }
    pthread_rwlock_wrlock(&g_lock);
    Entry *e = table_put(&g_dict, w, strlen(w), tag);
    pthread_rwlock_unlock(&g_lock);
    free(copy);
    if (!e) set_error("内存不足", NULL);
    return e != NULL;
}

/* pieces below the word: Chinese words of 3+ chars split again by the list (shorter words),
 * Latin words split at lower-to-upper case and letter/digit changes */
const char *XNLPIR_FinerSegment(const char *text) {
    Text t;
    Toks ts = {0}, sub = {0};
    buf_reset(&tls_out);
    if (!text || !text_load(&t, text)) return buf_cstr(&tls_out);
    pthread_rwlock_rdlock(&g_lock);
    segment(&t, 0, t.n, NULL, 0, &ts);
    for (int i = 0; i < ts.n; i++) {
        const Tok *k = &ts.v[i];
        if (k->kind == K_PUNCT) continue;
        if (k->kind == K_LATIN || k->kind == K_NUM) {
            int s = k->start;
            for (int j = k->start + 1; j <= k->start + k->len; j++) {
                int split = j == k->start + k->len;
                if (!split) {
                    uint32_t a = t.cp[j - 1], b = t.cp[j];
                    int ca = char_class(a), cb = char_class(b);
                    split = (ca != cb && (ca == C_DIGIT || cb == C_DIGIT) && a != '.' && b != '.') ||
                            (a >= 'a' && a <= 'z' && b >= 'A' && b <= 'Z');
                }
                if (split) {
                    buf_add(&tls_out, t.s + t.off[s], t.off[j] - t.off[s]);
                    buf_str(&tls_out, "#");
                    s = j;
                }
            }
        } else if (k->len >= 3 && char_class(t.cp[k->start]) == C_CJK) {
            sub.n = 0;
            segment(&t, k->start, k->start + k->len, NULL, k->len - 1, &sub);
            for (int j = 0; j < sub.n; j++) {
                buf_add(&tls_out, TOK_PTR(&t, &sub.v[j]), TOK_BYTES(&t, &sub.v[j]));
                buf_str(&tls_out, "#");
            }
        } else {
            buf_add(&tls_out, TOK_PTR(&t, k), TOK_BYTES(&t, k));
            buf_str(&tls_out, "#");
        }
    }
    pthread_rwlock_unlock(&g_lock);
    free(ts.v);
    free(sub.v);
    text_free(&t);
    return buf_cstr(&tls_out);
}

/* simhash of the words (punctuation left out), top bit cleared so it is > 0; -1 for no words */
long long XNLPIR_FingerPrint(const char *text) {
    Text t;
    Toks ts = {0};
    if (!text || !text_load(&t, text)) {
        set_error("文本为空", NULL);
        return -1;
    }
    pthread_rwlock_rdlock(&g_lock);
    segment(&t, 0, t.n, NULL, 0, &ts);
    pthread_rwlock_unlock(&g_lock);
    int votes[64] = {0}, words = 0;
    for (int i = 0; i < ts.n; i++) {
        if (ts.v[i].kind == K_PUNCT) continue;
        uint64_t h = fnv1a(TOK_PTR(&t, &ts.v[i]), TOK_BYTES(&t, &ts.v[i]));
        for (int b = 0; b < 64; b++) votes[b] += (h >> b) & 1 ? 1 : -1;
        words++;
    }
    free(ts.v);
    text_free(&t);
    if (!words) {
        set_error("文本中没有词", NULL);
        return -1;
    }
    uint64_t fp = 0;
    for (int b = 0; b < 63; b++)
        if (votes[b] > 0) fp |= 1ULL << b;
    return fp ? (long long)fp : 1;
}

/* ---------- English base forms ---------- */

static const char *const irregular[][2] = {
    {"am", "be"}, {"is", "be"}, {"are", "be"}, {"was", "be"}, {"were", "be"}, {"been", "be"},
    {"being", "be"}, {"has", "have"}, {"had", "have"}, {"having", "have"}, {"does", "do"},
    {"did", "do"}, {"done", "do"}, {"goes", "go"}, {"went", "go"}, {"gone", "go"},
    {"made", "make"}, {"took", "take"}, {"taken", "take"}, {"came", "come"}, {"got", "get"},
    {"gotten", "get"}, {"saw", "see"}, {"seen", "see"}, {"knew", "know"}, {"known", "know"},
    {"gave", "give"}, {"given", "give"}, {"found", "find"}, {"thought", "think"}, {"told", "tell"},
    {"said", "say"}, {"bought", "buy"}, {"brought", "bring"}, {"ran", "run"}, {"wrote", "write"},
    {"written", "write"}, {"ate", "eat"}, {"eaten", "eat"}, {"left", "leave"}, {"felt", "feel"},
    {"kept", "keep"}, {"children", "child"}, {"men", "man"}, {"women", "woman"},
    {"people", "person"}, {"feet", "foot"}, {"teeth", "tooth"}, {"mice", "mouse"},
    {"better", "good"}, {"best", "good"}, {"worse", "bad"}, {"worst", "bad"}, {"this", "this"},
    {"its", "its"}, {"his", "his"}, {"us", "us"}, {"news", "news"}, {"series", "series"},
};

static int is_vowel(char c) { return strchr("aeiou", c) != NULL; }

static int has_vowel(const char *w, size_t n) {
    for (size_t i = 0; i < n; i++)
        if (is_vowel(w[i]) || (i > 0 && w[i] == 'y')) return 1;
    return 0;
}

static int ends(const char *w, size_t n, const char *suf) {
    size_t k = strlen(suf);
    return n >= k && memcmp(w + n - k, suf, k) == 0;
}

/* lemma of a lower-case ASCII word, written into out (room for n + 2) */
static void lemma(const char *w, size_t n, char *out) {
    memcpy(out, w, n);
    out[n] = 0;
    for (size_t i = 0; i < sizeof irregular / sizeof irregular[0]; i++)
        if (strcmp(out, irregular[i][0]) == 0) {
            strcpy(out, irregular[i][1]);
            return;
        }
    if (n > 4 && (ends(w, n, "ies") || ends(w, n, "ied"))) {
        strcpy(out + n - 3, "y");
        return;
    }
    if (ends(w, n, "sses") || ends(w, n, "xes") || ends(w, n, "ches") || ends(w, n, "shes") || ends(w, n, "zes")) {
        out[n - 2] = 0;
        return;
    }
    if (n > 3 && w[n - 1] == 's' && !ends(w, n, "ss") && !ends(w, n, "us") && !ends(w, n, "is")) {
        out[n - 1] = 0;
        return;
    }
    size_t k = 0;
    if (n > 4 && ends(w, n, "ing")) k = 3;
    else if (n > 3 && ends(w, n, "ed") && !ends(w, n, "eed")) k = 2;
    if (!k || !has_vowel(w, n - k)) return;
    size_t m = n - k;
    out[m] = 0;
    if (m >= 3 && out[m - 1] == out[m - 2] && !is_vowel(out[m - 1]) && !strchr("lsz", out[m - 1])) {
        out[m - 1] = 0;
        return;
    }
    /* short stems: "mak" -> "make", "us" -> "use" */
    int cvc = m == 3 && !is_vowel(out[0]) && is_vowel(out[1]) && !is_vowel(out[2]) && !strchr("wxy", out[2]);
    int vc = m == 2 && is_vowel(out[0]) && !is_vowel(out[1]);
    if (cvc || vc) strcpy(out + m, "e");
}

const char *XNLPIR_GetEngWordOrign(const char *text) {
    buf_reset(&tls_out);
    if (!text) return buf_cstr(&tls_out);
    const char *p = text;
    while (*p) {
        if ((*p >= 'A' && *p <= 'Z') || (*p >= 'a' && *p <= 'z')) {
            size_t n = 0;
            while ((p[n] >= 'A' && p[n] <= 'Z') || (p[n] >= 'a' && p[n] <= 'z')) n++;
            char *low = malloc(n + 1), *out = malloc(n + 8);
            if (!low || !out) {
                free(low);
                free(out);
                break;
            }
            for (size_t i = 0; i < n; i++) low[i] = (p[i] >= 'A' && p[i] <= 'Z') ? (char)(p[i] + 32) : p[i];
            lemma(low, n, out);
            buf_str(&tls_out, out);
            free(low);
            free(out);
            p += n;
        } else
            buf_add(&tls_out, p++, 1);
    }
    return buf_cstr(&tls_out);
}
