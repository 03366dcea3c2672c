// kin.cpp: the native kinetics core: scheme parsing, values by name,
// mass-action calculation (Dormand-Prince 5(4)) and Nelder-Mead fitting, exported as extern "C".
#include <algorithm>
#include <charconv>
#include <cmath>
#include <cstdio>
#include <map>
#include <memory>
#include <set>
#include <string>
#include <vector>

namespace KIN {
using str = std::u16string;

struct Status { str text, rtf; };
struct Expression { double v = 0; };
struct Term { int id, nu; };  // reactant index, coefficient
struct Reaction { str name; std::vector<Term> left, right; };
struct Schema;

struct Variant {
    Schema* s;
    std::map<str, Expression> vals;  // reactant → [X]0, reaction → k, "time" → seconds
    std::map<str, str> data;         // reactant → experimental data
    std::set<str> fixed;             // reactants held constant
};

struct Schema {
    std::vector<str> names;
    std::vector<Reaction> rs;
    Status st;
    std::vector<std::unique_ptr<Variant>> vs;
    bool isReactant(const str& n) const { return std::find(names.begin(), names.end(), n) != names.end(); }
    bool holds(const str& n) const {
        if (n == u"time" || isReactant(n)) return true;
        for (auto& r : rs) if (r.name == n) return true;
        return false;
    }
};

static const long MAXSTEPS = 1000000;  // per integration run
static const int MAXITER = 2000;       // Nelder-Mead iterations

static str trim(const str& s) {
    const char16_t* ws = u" \t\v\f\u00a0";
    size_t b = s.find_first_not_of(ws);
    return b == str::npos ? str() : s.substr(b, s.find_last_not_of(ws) - b + 1);
}

static str ascii(const std::string& s) { return str(s.begin(), s.end()); }
static str cnt(long n) { return ascii(std::to_string(n)); }

static str num(double x) {
    char b[32];
    std::snprintf(b, sizeof b, "%.6g", x);
    return ascii(b);
}

static void say(Schema* s, const str& t) { s->st.text = t; }

// A number with '.' or ',' as the decimal separator, trimmed; false for anything else.
static bool parseNum(const str& text, double& out) {
    str t = trim(text);
    std::string a;
    for (char16_t c : t) {
        if (c > 127) return false;
        a += c == u',' ? '.' : char(c);
    }
    if (!a.empty() && a[0] == '+') a.erase(0, 1);  // from_chars takes no '+'
    auto r = std::from_chars(a.data(), a.data() + a.size(), out);
    return r.ec == std::errc() && r.ptr == a.data() + a.size() && std::isfinite(out);
}

// One side of a reaction: terms joined by '+'; returns an error text or "".
static str parseSide(const str& s, std::vector<Term>& terms, std::vector<str>& names) {
    for (size_t p = 0;;) {
        size_t e = s.find(u'+', p);
        str term = trim(s.substr(p, e == str::npos ? str::npos : e - p));
        size_t d = 0;
        int c = 1;
        while (d < term.size() && term[d] >= u'0' && term[d] <= u'9') d++;
        if (d) {
            if (d > 6) return u"неверный коэффициент";
            c = 0;
            for (size_t i = 0; i < d; i++) c = c * 10 + (term[i] - u'0');
            if (!c) return u"неверный коэффициент";
        }
        str name = trim(term.substr(d));
        if (name.empty()) return u"пустое имя реагента";
        int id = int(std::find(names.begin(), names.end(), name) - names.begin());
        if (id == int(names.size())) names.push_back(name);
        auto t = std::find_if(terms.begin(), terms.end(), [&](const Term& x) { return x.id == id; });
        if (t != terms.end()) t->nu += c;
        else terms.push_back({id, c});
        if (e == str::npos) return str();
        p = e + 1;
    }
}

static double get(const Variant* v, const str& n) {
    auto it = v->vals.find(n);
    return it == v->vals.end() ? 0 : it->second.v;
}

// The right-hand side of the mass-action ODE system.
struct Model {
    const Schema* s;
    std::vector<double> k;
    std::vector<char> fixed;
    Model(const Schema* s, const Variant* v) : s(s) {
        for (auto& r : s->rs) k.push_back(get(v, r.name));
        for (auto& n : s->names) fixed.push_back(v->fixed.count(n) > 0);
    }
    void f(const double* y, double* dy) const {
        std::fill(dy, dy + fixed.size(), 0.0);
        for (size_t r = 0; r < k.size(); r++) {
            const Reaction& R = s->rs[r];
            double w = k[r];
            for (auto& t : R.left) for (int i = 0; i < t.nu; i++) w *= y[t.id];
            for (auto& t : R.left) dy[t.id] -= t.nu * w;
            for (auto& t : R.right) dy[t.id] += t.nu * w;
        }
        for (size_t i = 0; i < fixed.size(); i++) if (fixed[i]) dy[i] = 0;
    }
};

// Advances y from t to exactly t1 by Dormand-Prince 5(4) with step-size control; h is the
// step size carried between calls. False when the step budget runs out.
static bool advance(const Model& m, std::vector<double>& y, double t, double t1, double& h, long& steps) {
    static const double A[6][6] = {
        {1. / 5},
        {3. / 40, 9. / 40},
        {44. / 45, -56. / 15, 32. / 9},
        {19372. / 6561, -25360. / 2187, 64448. / 6561, -212. / 729},
        {9017. / 3168, -355. / 33, 46732. / 5247, 49. / 176, -5103. / 18656},
        {35. / 384, 0, 500. / 1113, 125. / 192, -2187. / 6784, 11. / 84}};
    static const double E[7] = {71. / 57600, 0, -71. / 16695, 71. / 1920, -17253. / 339200, 22. / 525, -1. / 40};
    const double tol = 1e-10;
    size_t n = y.size();
    std::vector<std::vector<double>> K(7, std::vector<double>(n));
    std::vector<double> z(n);
    while (t < t1) {
        if (++steps > MAXSTEPS) return false;
        bool last = h >= t1 - t;
        double hh = last ? t1 - t : h;
        m.f(y.data(), K[0].data());
        for (int s = 0; s < 6; s++) {
            for (size_t i = 0; i < n; i++) {
                double a = 0;
                for (int j = 0; j <= s; j++) a += A[s][j] * K[j][i];
                z[i] = y[i] + hh * a;
            }
            m.f(z.data(), K[s + 1].data());
        }
        double err = 0;  // z now holds the 5th-order solution
        for (size_t i = 0; i < n; i++) {
            double e = 0;
            for (int j = 0; j < 7; j++) e += E[j] * K[j][i];
            double q = std::fabs(hh * e) / (tol + tol * std::max(std::fabs(y[i]), std::fabs(z[i])));
            if (!(q <= err)) err = q;  // keeps a NaN
        }
        if (!std::isfinite(err)) err = 1e10;
        double hn = hh * (err == 0 ? 5 : std::clamp(0.9 * std::pow(err, -0.2), 0.2, 5.0));
        if (err <= 1) {
            y = z;
            t = last ? t1 : t + hh;
            h = last ? std::max(h, hn) : hn;
        } else h = hn;
    }
    return true;
}

static std::vector<double> initial(const Schema* s, const Variant* v) {
    std::vector<double> y;
    for (auto& n : s->names) y.push_back(get(v, n));
    return y;
}

struct Point { double t; int id; double c; };

// Appends the points of a data string "scale|t v, t v, …"; false when it is malformed.
static bool parseData(const str& d, int id, std::vector<Point>& pts) {
    size_t bar = d.find(u'|');
    double scale, t, c;
    if (bar == str::npos || !parseNum(d.substr(0, bar), scale) || scale <= 0) return false;
    for (size_t p = bar + 1; p < d.size();) {
        size_t e = std::min(d.find(u',', p), d.size());
        str item = trim(d.substr(p, e - p));
        p = e + 1;
        if (item.empty()) continue;
        size_t sp = item.find_first_of(u" \t");
        if (sp == str::npos || !parseNum(item.substr(0, sp), t) || !parseNum(item.substr(sp), c) || t < 0)
            return false;
        pts.push_back({t * scale, id, c});
    }
    return true;
}
}  // namespace KIN

using namespace KIN;

extern "C" {

void VectorDestroy(std::vector<double>* v, int del) {
    if (del & 1) delete v;
    else v->~vector();
}
void VectorClear(std::vector<double>* v) { v->clear(); }
unsigned VectorSize(std::vector<double>* v) { return unsigned(v->size()); }
double* VectorAt(std::vector<double>* v, unsigned i) { return v->data() + i; }

Schema* SchemaNew() { return new Schema; }
void SchemaDestroy(Schema* s, int del) {
    if (del & 1) delete s;
    else s->~Schema();
}
Status* SchemaGetStatus(Schema* s) { return &s->st; }

const char16_t* StatusGetText(Status* st, bool plain) {
    if (plain) return st->text.c_str();
    st->rtf = u"{\\rtf1 ";
    for (char16_t c : st->text) {
        if (c == u'\\' || c == u'{' || c == u'}') st->rtf += {u'\\', c};
        else if (c < 128) st->rtf += c;
        else st->rtf += u"\\u" + cnt(int16_t(c)) + u"?";
    }
    st->rtf += u"}";
    return st->rtf.c_str();
}

bool SchemaSetText(Schema* s, const char16_t* text) {
    str t = text ? text : u"";
    std::vector<str> names;
    std::vector<Reaction> rs;
    int no = 0;
    for (size_t p = 0; p <= t.size();) {
        size_t e = std::min(t.find_first_of(u"\r\n", p), t.size());
        str line = trim(t.substr(p, e - p));
        p = e + (e + 1 < t.size() && t[e] == u'\r' && t[e + 1] == u'\n' ? 2 : 1);
        ++no;
        if (line.empty()) continue;
        auto fail = [&](const str& m) { say(s, u"Строка " + cnt(no) + u": " + m); return false; };
        size_t a = line.find(u'→'), b = line.find(u"->");
        if (a == str::npos && b == str::npos) return fail(u"нет стрелки →");
        size_t at = std::min(a, b), len = at == a ? 1 : 2;
        str right = line.substr(at + len);
        if (right.find(u'→') != str::npos || right.find(u"->") != str::npos) return fail(u"лишняя стрелка");
        Reaction r{line, {}, {}};
        str err = parseSide(line.substr(0, at), r.left, names);
        if (err.empty()) err = parseSide(right, r.right, names);
        if (!err.empty()) return fail(err);
        rs.push_back(r);
    }
    if (rs.empty()) {
        say(s, u"Схема не содержит реакций");
        return false;
    }
    s->names = names;
    s->rs = rs;
    say(s, u"Реагентов: " + cnt(long(names.size())) + u", реакций: " + cnt(long(rs.size())));
    return true;
}

int SchemaCount(Schema* s, int kind) { return kind == 0 ? int(s->names.size()) : kind == 1 ? int(s->rs.size()) : 0; }

const char16_t* SchemaGetName(Schema* s, int kind, int i) {
    if (kind == 0 && i >= 0 && i < int(s->names.size())) return s->names[i].c_str();
    if (kind == 1 && i >= 0 && i < int(s->rs.size())) return s->rs[i].name.c_str();
    return u"";
}

int SchemaGetOrder(Schema* s, const char16_t* reaction) {
    for (auto& r : s->rs)
        if (r.name == reaction) {
            int o = 0;
            for (auto& t : r.left) o += t.nu;
            return o;
        }
    return 0;
}

Variant* VariantNew(Schema* s) {
    s->vs.emplace_back(new Variant{s, {}, {}, {}});
    return s->vs.back().get();
}
Expression* VariantGetTime(Variant* v) { return &v->vals[u"time"]; }
double ExpressionGetValue(Expression* e) { return e->v; }
Expression* VariantGetValue(Variant* v, const char16_t* name) { return v->s->holds(name) ? &v->vals[name] : nullptr; }

bool VariantSetValue(Variant* v, const char16_t* name, const char16_t* text) {
    double x;
    if (!v->s->holds(name) || !parseNum(text, x)) return false;
    v->vals[name].v = x;
    return true;
}

const char16_t* VariantGetData(Variant* v, const char16_t* name) {
    auto it = v->data.find(name);
    return it == v->data.end() ? u"" : it->second.c_str();
}
void VariantSetData(Variant* v, const char16_t* name, const char16_t* data) {
    if (v->s->isReactant(name)) v->data[name] = data ? data : u"";
}
bool VariantGetConstant(Variant* v, const char16_t* name) { return v->fixed.count(name) > 0; }
void VariantSetConstant(Variant* v, const char16_t* name, bool constant) {
    if (!v->s->isReactant(name)) return;
    if (constant) v->fixed.insert(name);
    else v->fixed.erase(name);
}

std::vector<double>* SchemaCalculate(Schema* s, Variant* v) {
    auto* out = new std::vector<double>;
    if (s->rs.empty()) {
        say(s, u"Схема не содержит реакций");
        return out;
    }
    Model m(s, v);
    std::vector<double> y = initial(s, v), dy(y.size());
    double T = get(v, u"time"), h = T * 1e-3, t0 = 0;
    int pts = T > 0 ? 101 : 1;
    long steps = 0;
    for (int p = 0; p < pts; p++) {
        double t = p == 100 ? T : T * p / 100;
        if (p && !advance(m, y, t0, t, h, steps)) {
            say(s, u"Расчёт прерван на t = " + num(t0) + u": слишком много шагов");
            return out;
        }
        t0 = t;
        m.f(y.data(), dy.data());
        for (size_t i = 0; i < y.size(); i++) out->insert(out->end(), {t, y[i], dy[i]});
    }
    say(s, u"Расчёт выполнен, точек: " + cnt(pts));
    return out;
}

void SchemaOptimize(Schema* s, Variant* v, bool (*step)(int, double, double*)) {
    if (s->rs.empty()) return say(s, u"Схема не содержит реакций");
    std::vector<Point> pts;
    for (size_t i = 0; i < s->names.size(); i++) {
        auto it = v->data.find(s->names[i]);
        if (it != v->data.end() && !trim(it->second).empty() && !parseData(it->second, int(i), pts))
            return say(s, u"Неверные данные реагента " + s->names[i]);
    }
    if (pts.empty()) return say(s, u"Нет экспериментальных данных");
    std::stable_sort(pts.begin(), pts.end(), [](const Point& a, const Point& b) { return a.t < b.t; });

    Model m(s, v);
    const std::vector<double> y0 = initial(s, v);
    size_t n = m.k.size();
    auto F = [&](const std::vector<double>& x) {  // the sum of squares for constants |x|
        for (size_t j = 0; j < n; j++) m.k[j] = std::fabs(x[j]);
        std::vector<double> y = y0;
        double t = 0, h = pts.back().t * 1e-3, sum = 0;
        long steps = 0;
        for (auto& p : pts) {
            if (!advance(m, y, t, p.t, h, steps)) return HUGE_VAL;
            t = p.t;
            sum += (y[p.id] - p.c) * (y[p.id] - p.c);
        }
        return sum;
    };
    using Vertex = std::pair<double, std::vector<double>>;
    std::vector<Vertex> S(n + 1);
    auto simplex = [&](std::vector<double> b) {  // 10% steps, 0.1 from a zero constant
        for (size_t i = 0; i <= n; i++) {
            S[i].second = b;
            if (i) S[i].second[i - 1] += b[i - 1] != 0 ? 0.1 * b[i - 1] : 0.1;
            S[i].first = F(S[i].second);
        }
    };
    auto lerp = [&](const std::vector<double>& a, const std::vector<double>& b, double w) {  // a + w(b - a)
        std::vector<double> r(n);
        for (size_t j = 0; j < n; j++) r[j] = a[j] + w * (b[j] - a[j]);
        return r;
    };
    auto less = [](const Vertex& a, const Vertex& b) { return a.first < b.first; };
    simplex(m.k);
    bool restarted = false;
    for (int it = 1;; it++) {
        std::sort(S.begin(), S.end(), less);
        std::vector<double>& b = S[0].second;
        double scale = 0;
        for (double x : b) scale = std::max(scale, std::fabs(x));
        bool conv = true;
        for (size_t i = 1; i <= n; i++)
            for (size_t j = 0; j < n; j++)
                conv = conv && std::fabs(S[i].second[j] - b[j]) <= 1e-10 * std::fabs(b[j]) + 1e-13 * scale + 1e-300;
        if (conv && !restarted) {  // restart once around the best point against a collapsed simplex
            restarted = true;
            simplex(b);
            std::sort(S.begin(), S.end(), less);
        } else if (conv) {
            return say(s, u"Оптимизация завершена: итераций " + cnt(it - 1) + u", сумма " + num(S[0].first));
        }
        std::vector<double> c(n, 0.0);  // centroid of all but the worst
        for (size_t i = 0; i < n; i++)
            for (size_t j = 0; j < n; j++) c[j] += S[i].second[j] / n;
        Vertex& w = S[n];
        std::vector<double> xr = lerp(c, w.second, -1);
        double fr = F(xr);
        if (fr < S[0].first) {
            std::vector<double> xe = lerp(c, w.second, -2);
            double fe = F(xe);
            w = fe < fr ? Vertex(fe, xe) : Vertex(fr, xr);
        } else if (fr < S[n - 1].first) {
            w = Vertex(fr, xr);
        } else {
            bool outside = fr < w.first;
            std::vector<double> xc = lerp(c, outside ? xr : w.second, 0.5);
            double fc = F(xc);
            if (outside ? fc <= fr : fc < w.first) w = Vertex(fc, xc);
            else
                for (size_t i = 1; i <= n; i++) {  // shrink towards the best
                    S[i].second = lerp(S[0].second, S[i].second, 0.5);
                    S[i].first = F(S[i].second);
                }
        }
        const Vertex& best = *std::min_element(S.begin(), S.end(), less);
        std::vector<double> k(n);
        for (size_t j = 0; j < n; j++) k[j] = std::fabs(best.second[j]);
        if (!step(it, best.first, k.data()))
            return say(s, u"Оптимизация остановлена: итераций " + cnt(it) + u", сумма " + num(best.first));
        if (it >= MAXITER)
            return say(s, u"Оптимизация прервана: предел " + cnt(MAXITER) + u" итераций, сумма " + num(best.first));
    }
}
}
